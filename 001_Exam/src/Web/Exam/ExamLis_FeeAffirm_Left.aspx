<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.ExamLis_FeeAffirm_Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>计费病人</title></head>
<body>
<form id="form1" runat="server">
    <yyc:SmartGridView ID="sgv1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnRowDataBound="sgv1_RowDataBound" OnRowCommand="sgv1_RowCommand" OnPageIndexChanging="sgv1_PageIndexChanging">
        <Columns>
            <asp:TemplateField HeaderText="病人ID"><ItemTemplate><a target="right" href='<%# "ExamLis_FeeAffirm_Right.aspx?Data=" + Server.UrlEncode(Eval("PatientID") + "|" + Eval("AdmissionID") + "|" + h_StartDate.Value + "|" + h_EndDate.Value) %>'><%# Eval("PatientID") %></a></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="AdmissionID" HeaderText="住院ID" />
            <asp:BoundField DataField="姓名" HeaderText="姓名" />
            <asp:BoundField DataField="床号" HeaderText="床号" />
            <asp:BoundField DataField="项目数" HeaderText="项目数" />
            <asp:BoundField DataField="费用" HeaderText="费用" />
            <asp:BoundField DataField="未确认" HeaderText="未确认" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="h_StartDate" runat="server" />
    <asp:HiddenField ID="h_EndDate" runat="server" />
</form>
</body>
</html>
