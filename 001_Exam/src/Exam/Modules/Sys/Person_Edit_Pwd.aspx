<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Person_Edit_Pwd" %>
<html>
<head><title>修改密码</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>用户名：</td><td><asp:TextBox ID="User_Id" runat="server" /></td></tr>
  <tr><td>原密码：</td><td><asp:TextBox ID="txtOrdPwd" runat="server" TextMode="Password" /></td></tr>
  <tr><td>新密码：</td><td><asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" /></td></tr>
  <tr><td colspan="2">
    <asp:Button ID="btn_Save" runat="server" Text="修改" />
    <asp:Button ID="btn_Return" runat="server" Text="关闭" />
  </td></tr>
</table>
</form>
</body>
</html>
