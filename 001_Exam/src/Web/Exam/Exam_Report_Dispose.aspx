<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_Dispose" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检查报告处理</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        function classChanged() {
            var s = $id('ddl_ExamSubClass'), r = Web.Exam.Exam_Report_Dispose.Get_GBExam_SubClass($id('ddl_ExamClass').value, $id('hid_HospitalID').value).value;
            s.options.length = 0; s.options.add(new Option('请选择', ''));
            for (var i = 0; r && i < r.Rows.length; i++) s.options.add(new Option(r.Rows[i].ExamSubClass, r.Rows[i].ExamSubClass));
        }
        // The report list of the filters' values, shown in the frame below: the list builds its condition from them.
        function search() {
            var f = [['StartDate', 'txt_StartDate'], ['EndDate', 'txt_EndDate'], ['StartDate2', 'txt_StartDate2'], ['EndDate2', 'txt_EndDate2'], ['ReqDept', 'hid_ReqDept'],
                ['ReqDoctor', 'hid_ReqDoctor'], ['Technician', 'hid_Technician'], ['PerformDept', 'hid_PerformDept'], ['ExamClass', 'ddl_ExamClass'],
                ['ExamSubClass', 'ddl_ExamSubClass'], ['ResultFlag', 'ddl_ResultStatus']], a = [];
            for (var i = 0; i < f.length; i++) a.push(f[i][0] + '=' + encodeURIComponent($id(f[i][1]).value));
            $id('frmList').src = 'Exam_Report_Schedule.aspx?' + a.join('&');
        }
    </script>
</head>
<body onload="search()">
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    申请日期 <asp:TextBox ID="txt_StartDate" runat="server" Width="140" /> 至 <asp:TextBox ID="txt_EndDate" runat="server" Width="140" />
    报告日期 <asp:TextBox ID="txt_StartDate2" runat="server" Width="140" /> 至 <asp:TextBox ID="txt_EndDate2" runat="server" Width="140" /><br />
    申请科室 <asp:TextBox ID="txt_ReqDept" runat="server" Width="80" onchange="$id('hid_ReqDept').value = this.value;" /><asp:HiddenField ID="hid_ReqDept" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_OrderDept" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetDept" OnClientItemSelected="fillHidden('hid_ReqDept')" TargetControlID="txt_ReqDept" />
    申请医生 <asp:TextBox ID="txt_ReqDoctor" runat="server" Width="80" onchange="$id('hid_ReqDoctor').value = this.value;" /><asp:HiddenField ID="hid_ReqDoctor" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_Doctor" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetWorker" OnClientItemSelected="fillHidden('hid_ReqDoctor')" TargetControlID="txt_ReqDoctor" />
    技师 <asp:TextBox ID="txt_Technician" runat="server" Width="80" onchange="$id('hid_Technician').value = this.value;" /><asp:HiddenField ID="hid_Technician" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_Technician" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetWorker" OnClientItemSelected="fillHidden('hid_Technician')" TargetControlID="txt_Technician" />
    执行科室 <asp:TextBox ID="txt_PerformDept" runat="server" Width="80" onchange="$id('hid_PerformDept').value = this.value;" /><asp:HiddenField ID="hid_PerformDept" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_PerformDept" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetDept" OnClientItemSelected="fillHidden('hid_PerformDept')" TargetControlID="txt_PerformDept" /><br />
    检查类别 <asp:DropDownList ID="ddl_ExamClass" runat="server" onchange="classChanged()" />
    子类别 <asp:DropDownList ID="ddl_ExamSubClass" runat="server"><asp:ListItem Value="">请选择</asp:ListItem></asp:DropDownList>
    状态 <asp:DropDownList ID="ddl_ResultStatus" runat="server"><asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="6">已写报告</asp:ListItem>
        <asp:ListItem Value="7">已发报告</asp:ListItem><asp:ListItem Value="8">已打印报告</asp:ListItem></asp:DropDownList>
    <input type="button" value="查询" onclick="search()" />
    <input type="button" value="写报告" onclick="openDialog('Exam_Report_SelectApplyRecord.aspx', search)" />
    <input type="button" value="无申请报告" onclick="openDialog('Exam_Report_Record.aspx', search)" />
    <asp:HiddenField ID="hid_HospitalID" runat="server" /><asp:HiddenField ID="hid_Mode" runat="server" />
    <iframe id="frmList" style="width:100%;height:520px" frameborder="0"></iframe>
</form>
</body>
</html>
