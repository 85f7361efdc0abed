<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Admin_Logon" %>
<html>
<head>
<title>在线考试系统 登录</title>
<script type="text/javascript">
function Editdetail() { window.open('Person_Add.aspx', 'reg', 'width=480,height=420'); }
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td colspan="2"><h3>在线考试系统</h3></td></tr>
  <tr><td>身份：</td><td><asp:DropDownList ID="Limit_Id" runat="server" AutoPostBack="true" /></td></tr>
  <tr id="SubjectTr" runat="server"><td>科目：</td><td><asp:DropDownList ID="Subject_Id" runat="server" /></td></tr>
  <tr><td>用户名：</td><td><asp:TextBox ID="User_Id" runat="server" /></td></tr>
  <tr><td>密码：</td><td><asp:TextBox ID="Pwd" runat="server" TextMode="Password" /></td></tr>
  <tr><td colspan="2">
    <asp:Button ID="btn_Save" runat="server" Text="登录" />
    <asp:Button ID="btn_Return" runat="server" Text="重置" />
    <asp:Button ID="Button1" runat="server" Text="学生注册" />
  </td></tr>
</table>
</form>
</body>
</html>
