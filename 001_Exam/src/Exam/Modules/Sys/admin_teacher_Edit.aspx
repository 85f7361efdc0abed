<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Admin_teacher_Add" %>
<html>
<head><title>教师与管理员</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>姓名：</td><td><asp:TextBox ID="Name" runat="server" /></td></tr>
  <tr><td>用户名：</td><td><asp:TextBox ID="User_Id" runat="server" /></td></tr>
  <tr><td>密码：</td><td><asp:TextBox ID="Pwd" runat="server" /></td></tr>
  <tr><td>性别：</td><td><asp:DropDownList ID="Sex" runat="server" /></td></tr>
  <tr><td>年龄：</td><td><asp:TextBox ID="Age" runat="server" /></td></tr>
  <tr><td>专业：</td><td><asp:TextBox ID="Speciality" runat="server" /></td></tr>
  <tr><td>身份：</td><td><asp:DropDownList ID="Limit_Id" runat="server" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" /></td></tr>
</table>
</form>
</body>
</html>
