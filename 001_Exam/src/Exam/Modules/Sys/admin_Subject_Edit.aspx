<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_Subject_Edit" %>
<html>
<head><title>科目</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>科目名称：</td><td><asp:TextBox ID="Name" runat="server" /></td></tr>
  <tr><td>考试时间：</td><td><asp:TextBox ID="ExamTime" runat="server" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" /></td></tr>
</table>
</form>
</body>
</html>
