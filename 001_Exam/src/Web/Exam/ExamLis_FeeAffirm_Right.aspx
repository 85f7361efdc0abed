<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.ExamLis_FeeAffirm_Right" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>计费明细</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        // Confirms the clicked item, or takes its confirmation back.
        function Affirm() {
            var c = eventRow().cells, r = Web.Exam.ExamLis_FeeAffirm_Right.UpdateBillAffirmFlag($id('h_PatientID').value, $id('h_AdmissionID').value,
                c[15].innerText.trim(), $id('h_HospitalID').value, c[8].innerText.trim() == '已确认' ? '0' : '1', $id('h_Operator').value);
            if (r.value) location.href = location.href; else alert('操作失败！' + (r.error || ''));
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="Panel1" runat="server">
    <yyc:SmartGridView ID="sgv1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="30"
        OnRowDataBound="sgv1_RowDataBound" OnRowCommand="sgv1_RowCommand" OnPageIndexChanging="sgv1_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="计费日期" HeaderText="计费日期" />
            <asp:TemplateField HeaderText="确认"><ItemTemplate>
                <asp:ImageButton ID="btnConfirm" runat="server" ImageUrl="../Image/Gridbutton/dot_6.gif" AlternateText="确认" OnClientClick="return false;" />
                <asp:ImageButton ID="btnCancel" runat="server" ImageUrl="../Image/Gridbutton/delete.gif" AlternateText="取消确认" OnClientClick="return false;" />
            </ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="项目类别" HeaderText="项目类别" />
            <asp:BoundField DataField="项目代码" HeaderText="项目代码" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="规格" HeaderText="规格" />
            <asp:BoundField DataField="单位" HeaderText="单位" />
            <asp:BoundField DataField="数量" HeaderText="数量" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
            <asp:BoundField DataField="单价" HeaderText="单价" />
            <asp:BoundField DataField="费用" HeaderText="费用" />
            <asp:BoundField DataField="应收费用" HeaderText="应收费用" />
            <asp:BoundField DataField="开单科室" HeaderText="开单科室" />
            <asp:BoundField DataField="开单医生" HeaderText="开单医生" />
            <asp:BoundField DataField="确认人" HeaderText="确认人" />
            <asp:BoundField DataField="ItemNo" HeaderText="序号" />
        </Columns>
    </yyc:SmartGridView>
    </asp:Panel>
    <asp:HiddenField ID="h_PatientID" runat="server" />
    <asp:HiddenField ID="h_AdmissionID" runat="server" />
    <asp:HiddenField ID="h_HospitalID" runat="server" />
    <asp:HiddenField ID="h_Operator" runat="server" />
</form>
</body>
</html>
