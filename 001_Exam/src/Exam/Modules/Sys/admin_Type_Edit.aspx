<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_Type_Edit1" %>
<html>
<head><title>题型</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>题型名称：</td><td><asp:TextBox ID="Name" runat="server" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" /></td></tr>
</table>
</form>
</body>
</html>
