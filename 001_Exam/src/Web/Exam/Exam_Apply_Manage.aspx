<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Apply_Manage" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查申请处理</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        function refreshList() { $id('<%= btn_Refresh.ClientID %>').click(); }
        function editApply(examNo, status, admissionID) { openDialog('Exam_Application.aspx?Flag=2&ExamNo=' + encodeURIComponent(examNo) + '&ResultStatus=' + encodeURIComponent(status) + '&AdmissionID=' + encodeURIComponent(admissionID) + '&Mode=' + encodeURIComponent($id('<%= hidMode.ClientID %>').value), refreshList); }
        function confirmApply(examNo) { openDialog('Exam_Apply_Manage_Confirm.aspx?ExamNo=' + encodeURIComponent(examNo), refreshList); }
        function printApply(examNo) { openDialog('Exam_Apply_Print.aspx?ExamNo=' + encodeURIComponent(examNo) + '&HospitalID=' + encodeURIComponent($id('<%= hidHospitalID.ClientID %>').value)); }
        function feeApply(examNo) { openDialog('Exam_Apply_Manage_Fee.aspx?ExamNo=' + encodeURIComponent(examNo)); }
        function newApply() { openDialog('Exam_Application.aspx?Flag=1&Mode=' + encodeURIComponent($id('<%= hidMode.ClientID %>').value), refreshList); }
        function resetForm() { var f = document.forms[0]; for (var i = 0; i < f.elements.length; i++) { var e = f.elements[i]; if (e.type == 'text' && !e.readOnly) e.value = ''; else if (e.tagName == 'SELECT' && !e.disabled) e.selectedIndex = 0; } $id('<%= hidReqDoctor.ClientID %>').value = ''; return false; }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    申请日期 <asp:TextBox ID="txtReqDateStart" runat="server" Width="90" /> 至 <asp:TextBox ID="txtReqDateEnd" runat="server" Width="90" />
    卡号 <asp:TextBox ID="txtCardNo" runat="server" Width="90" />
    申请号 <asp:TextBox ID="txt_ExamNo" runat="server" Width="150" />
    申请科室 <asp:DropDownList ID="ddlReqDept" runat="server" />
    <asp:Label ID="Label1" runat="server" Text="申请医生" /> <asp:TextBox ID="txtReqDoctor" runat="server" Width="80" onchange="if (this.value == '') document.getElementById('hidReqDoctor').value = '';" />
    <ajaxToolkit:AutoCompleteExtender ID="acName_Doctor" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetWorker" OnClientItemSelected="fillHidden('hidReqDoctor')" TargetControlID="txtReqDoctor" />
    <br />
    执行科室 <asp:DropDownList ID="ddlPerformDept" runat="server" />
    <asp:Label ID="lblDeptInfo" runat="server" Text="执行科室" /> <asp:TextBox ID="txtPerformDept" runat="server" Width="80" onchange="document.getElementById('hidDeptID').value = this.value;" />
    <ajaxToolkit:AutoCompleteExtender ID="acName_Dept" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetDept" OnClientItemSelected="fillHidden('hidDeptID')" TargetControlID="txtPerformDept" />
    病人ID <asp:TextBox ID="txtPatientID" runat="server" Width="80" />
    姓名 <asp:TextBox ID="txtName" runat="server" Width="80" />
    检查类别 <asp:DropDownList ID="ddlExamClass" runat="server" />
    子类别 <asp:DropDownList ID="ddlExamSubClass" runat="server" />
    申请医院 <asp:DropDownList ID="ddlOrganizationName" runat="server" />
    状态 <asp:DropDownList ID="ddlResultFlag" runat="server">
        <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="0">未校对</asp:ListItem><asp:ListItem Value="1">申请</asp:ListItem>
        <asp:ListItem Value="2">收到申请</asp:ListItem><asp:ListItem Value="3">已预约</asp:ListItem><asp:ListItem Value="4">已确认</asp:ListItem>
        <asp:ListItem Value="5">已检查</asp:ListItem><asp:ListItem Value="6">已写报告</asp:ListItem><asp:ListItem Value="7">已发报告</asp:ListItem>
        <asp:ListItem Value="8">已打印报告</asp:ListItem><asp:ListItem Value="9">取消</asp:ListItem>
    </asp:DropDownList>
    门诊/住院 <asp:DropDownList ID="ddlOutpInp" runat="server">
        <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="0">门诊</asp:ListItem><asp:ListItem Value="1">住院</asp:ListItem>
    </asp:DropDownList>
    <asp:LinkButton ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:LinkButton ID="btnReSet" runat="server" Text="重置" OnClientClick="return resetForm();" />
    <a href="javascript:newApply()">新建申请</a>
    <asp:Button ID="btn_Refresh" runat="server" Text="刷新" OnClick="btn_Refresh_Click" style="display:none" />
    <asp:Label ID="lblMsg" runat="server" ForeColor="Red" />
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCommand="gvInfo_RowCommand"
        OnRowDataBound="gvInfo_RowDataBound" OnDataBound="gvInfo_DataBound" OnPageIndexChanging="gvInfo_PageIndexChanging">
        <Columns>
            <asp:TemplateField HeaderText="修改"><ItemTemplate><img id="btnEdit" runat="server" src="../Image/Gridbutton/dot_6.gif" alt="修改" style="cursor:pointer"
                onclick='<%# "editApply(\"" + Eval("检查申请号") + "\", \"" + Eval("状态") + "\", \"" + Eval("住院ID") + "\")" %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:HiddenField ID="Hidden_FeeFlag" runat="server" Value='<%# Eval("预交金余额") %>' /><asp:ImageButton ID="btnDele" runat="server"
                CommandName="cmdDel" ImageUrl="../Image/Gridbutton/delete.gif" AlternateText="删除" OnClientClick="return confirm('确定删除该申请吗？');" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="确认"><ItemTemplate><img id="btnConfirm" runat="server" src="../Image/Gridbutton/dot_6.gif" alt="确认" style="cursor:pointer"
                onclick='<%# "confirmApply(\"" + Eval("检查申请号") + "\")" %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="打印"><ItemTemplate><img id="btnPrint" runat="server" src="../Image/Gridbutton/dot_6.gif" alt="打印" style="cursor:pointer"
                onclick='<%# "printApply(\"" + Eval("检查申请号") + "\")" %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="取消"><ItemTemplate><asp:ImageButton ID="btnCancel" runat="server" CommandName="cmdCancel" ImageUrl="../Image/Gridbutton/delete.gif"
                AlternateText="取消" OnClientClick="return confirm('确定取消该申请吗？');" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="费用"><ItemTemplate><a href='<%# "javascript:feeApply(\"" + Eval("检查申请号") + "\")" %>'>费用</a></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="检查申请号" HeaderText="申请号" />
            <asp:BoundField DataField="病人ID" HeaderText="病人ID" />
            <asp:BoundField DataField="姓名" HeaderText="姓名" />
            <asp:BoundField DataField="性别" HeaderText="性别" />
            <asp:BoundField DataField="检查类别" HeaderText="检查类别" />
            <asp:BoundField DataField="检查子类别" HeaderText="检查子类别" />
            <asp:BoundField DataField="申请日期" HeaderText="申请日期" />
            <asp:BoundField DataField="申请科室名称" HeaderText="申请科室" />
            <asp:BoundField DataField="申请医生名称" HeaderText="申请医生" />
            <asp:BoundField DataField="执行科室名称" HeaderText="执行科室" />
            <asp:BoundField DataField="费别" HeaderText="费别" />
            <asp:BoundField DataField="应收费用" HeaderText="应收费用" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
            <asp:BoundField DataField="就诊号" HeaderText="就诊号" />
            <asp:BoundField DataField="收费状态" HeaderText="收费" />
            <asp:BoundField DataField="出生日期" HeaderText="出生日期" />
            <asp:BoundField DataField="床号" HeaderText="床号" />
            <asp:BoundField DataField="住院ID" HeaderText="住院ID" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hidDeptID" runat="server" />
    <asp:HiddenField ID="hidMode" runat="server" />
    <asp:HiddenField ID="hid_PatientID" runat="server" />
    <asp:HiddenField ID="hid_AdmissionID" runat="server" />
    <asp:HiddenField ID="hid_RoomBedNo" runat="server" />
    <asp:HiddenField ID="hidsParameter" runat="server" />
    <asp:HiddenField ID="hidReqDoctor" runat="server" />
    <asp:HiddenField ID="hidAccount" runat="server" />
    <asp:HiddenField ID="hidHospitalID" runat="server" />
</form>
</body>
</html>
