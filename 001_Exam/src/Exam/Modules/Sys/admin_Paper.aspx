<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_Paper" %>
<html>
<head><title>试卷管理</title>
<script type="text/javascript">function EideQuestion(u){if(window.showModalDialog)showModalDialog(u);else window.open(u);}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>试卷管理</h3>
<asp:Label ID="error" runat="server" ForeColor="Red" />
<asp:Panel ID="OnePanel" runat="server"><asp:Label ID="Label3" runat="server" Text="组卷向导：" /><asp:Label ID="lblNext" runat="server" /> <asp:Label ID="lblinfo" runat="server" /></asp:Panel>
<asp:Panel ID="Panel2" runat="server">
  科目：<asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" />
  <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="Paper_id" Width="100%">
    <Columns>
      <asp:BoundColumn DataField="Paper_name" HeaderText="试卷名称" />
      <asp:BoundColumn DataField="Paper_time" HeaderText="考试时间" />
      <asp:BoundColumn DataField="founder" HeaderText="出卷人" />
      <asp:BoundColumn DataField="Paper_count" HeaderText="题数" />
      <asp:BoundColumn DataField="Paper_score" HeaderText="总分" />
      <asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" Text="修改" CausesValidation="false" /></ItemTemplate></asp:TemplateColumn>
      <asp:ButtonColumn CommandName="Select" Text="添加试题" />
      <asp:ButtonColumn CommandName="Cancel" Text="编辑试题" />
      <asp:ButtonColumn CommandName="Delete" Text="删除" />
      <asp:BoundColumn DataField="Paper_id" HeaderText="编号" />
      <asp:HyperLinkColumn Text="查看" DataNavigateUrlField="Paper_id" DataNavigateUrlFormatString="PaperQuestionSee.aspx?id={0}" />
    </Columns>
  </asp:DataGrid>
  <webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
</asp:Panel>
<asp:Button ID="btn_Paper_Add" runat="server" Text="添加试卷" CausesValidation="false" />
<asp:Panel ID="Panel1" runat="server">
<table>
  <tr><td>试卷名称：</td><td><asp:TextBox ID="txtPaperName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPaperName" ErrorMessage="*" /></td></tr>
  <tr><td>考试时间(分钟)：</td><td><asp:TextBox ID="txtPapertime" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPapertime" ErrorMessage="*" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtPapertime" Operator="DataTypeCheck" Type="Integer" ErrorMessage="须为整数" /></td></tr>
  <tr><td>科目：</td><td><asp:DropDownList ID="ddlSubject" runat="server" /></td></tr>
  <tr><td>出卷人：</td><td><asp:TextBox ID="txtFounder" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblPaperQuestion" runat="server" Text="组卷方式：" /></td><td><asp:RadioButtonList ID="rbPaperQuestion" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="0">自动组卷</asp:ListItem><asp:ListItem Value="1" Selected="true">手动组卷</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td colspan="2"><asp:Label ID="PaperID" runat="server" Visible="false" /><asp:Label ID="lbl_Message" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="下一步" /> <asp:Button ID="btnEdit" runat="server" Text="保存" />
    <asp:Button ID="btnClear" runat="server" Text="清空" CausesValidation="false" /> <asp:Button ID="btnReturn" runat="server" Text="返回" CausesValidation="false" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
