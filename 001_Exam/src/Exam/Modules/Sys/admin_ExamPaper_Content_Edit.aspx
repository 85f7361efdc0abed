<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_ExamPaper_Content_Edit" %>
<html>
<head><title>问答题</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>题型：</td><td><asp:Label ID="Label1" runat="server" /></td></tr>
  <tr><td>科目：</td><td><asp:DropDownList ID="Subject_Id" runat="server" /></td></tr>
  <tr><td>题目：</td><td><asp:TextBox ID="Content" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
    <a href="#" onclick="window.open('htmleditor.aspx')">编辑器</a></td></tr>
  <tr><td>答案：</td><td><asp:TextBox ID="Answer" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
  <tr><td>分数：</td><td><asp:TextBox ID="txtScore" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtScore" ErrorMessage="请输入分数" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtScore" Operator="DataTypeCheck" Type="Integer" ErrorMessage="分数须为整数" /></td></tr>
  <tr><td>难度：</td><td><asp:DropDownList ID="DropDif" runat="server">
    <asp:ListItem Value="1">容易</asp:ListItem><asp:ListItem Value="2">中等</asp:ListItem><asp:ListItem Value="3">难</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" CausesValidation="false" />
    <asp:Button ID="ButClose" runat="server" Text="关闭" CausesValidation="false" Visible="false" /></td></tr>
</table>
</form>
</body>
</html>
