<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" Inherits="Web.Exam.Exam_Report_SelectApplyRecord" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>选择检查申请</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        function TR_ondblclick() {
            var no = window.event.target.closest('tr').cells[0].innerText;
            openDialog('Exam_Report_Record.aspx?ExamNo=' + encodeURIComponent(no), function () { $id('btnRefresh').click(); });
        }
        function classChanged() {
            var s = $id('ddl_ExamSubClass'), r = Web.Exam.Exam_Report_SelectApplyRecord.Get_GBExam_SubClass($id('ddl_ExamClass').value, $id('hid_HospitalID').value).value;
            s.options.length = 0; s.options.add(new Option('请选择', ''));
            for (var i = 0; r && i < r.Rows.length; i++) s.options.add(new Option(r.Rows[i].ExamSubClass, r.Rows[i].ExamSubClass));
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    申请日期 <asp:TextBox ID="txt_StartDate" runat="server" Width="140" /> 至 <asp:TextBox ID="txt_EndDate" runat="server" Width="140" />
    申请科室 <asp:TextBox ID="txt_ReqDept" runat="server" Width="80" onchange="$id('hid_ReqDept').value = this.value;" /><asp:HiddenField ID="hid_ReqDept" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_OrderDept" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetDept" OnClientItemSelected="fillHidden('hid_ReqDept')" TargetControlID="txt_ReqDept" />
    申请医生 <asp:TextBox ID="txt_ReqDoctor" runat="server" Width="80" onchange="$id('hid_ReqDoctor').value = this.value;" /><asp:HiddenField ID="hid_ReqDoctor" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_Doctor" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetWorker" OnClientItemSelected="fillHidden('hid_ReqDoctor')" TargetControlID="txt_ReqDoctor" />
    执行科室 <asp:TextBox ID="txt_PerformDept" runat="server" Width="80" /><asp:HiddenField ID="hid_PerformDept" runat="server" />
    <ajaxToolkit:AutoCompleteExtender ID="act_PerformDept" runat="server" TargetControlID="txt_PerformDept" /><br />
    病人ID <asp:TextBox ID="txt_PatientID" runat="server" Width="80" /> 姓名 <asp:TextBox ID="txt_PatientName" runat="server" Width="80" />
    检查类别 <asp:DropDownList ID="ddl_ExamClass" runat="server" onchange="classChanged()" />
    子类别 <asp:DropDownList ID="ddl_ExamSubClass" runat="server"><asp:ListItem Value="">请选择</asp:ListItem></asp:DropDownList>
    状态 <asp:DropDownList ID="ddl_ResultStatus" runat="server"><asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="4">已确认</asp:ListItem>
        <asp:ListItem Value="5">已检查</asp:ListItem><asp:ListItem Value="6">已写报告</asp:ListItem><asp:ListItem Value="8">已打印报告</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnRefresh" runat="server" Text="查询" OnClick="btnRefresh_Click" />
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" OnRowDataBound="gvInfo_RowDataBound"
        OnDataBound="gvInfo_DataBound" OnPageIndexChanging="gvInfo_PageIndexChanging" OnSorting="gvInfo_Sorting">
        <Columns>
            <asp:BoundField DataField="检查号" HeaderText="检查号" SortExpression="检查号" />
            <asp:BoundField DataField="病人ID" HeaderText="病人ID" />
            <asp:BoundField DataField="姓名" HeaderText="姓名" SortExpression="姓名" />
            <asp:BoundField DataField="性别" HeaderText="性别" />
            <asp:BoundField DataField="检查类别" HeaderText="检查类别" />
            <asp:BoundField DataField="检查子类别" HeaderText="子类别" />
            <asp:BoundField DataField="申请科室" HeaderText="申请科室" />
            <asp:BoundField DataField="申请日期" HeaderText="申请日期" SortExpression="申请日期" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hid_HospitalID" runat="server" /><asp:HiddenField ID="hid_DeptID" runat="server" /><asp:HiddenField ID="hid_DeptName" runat="server" />
</form>
</body>
</html>
