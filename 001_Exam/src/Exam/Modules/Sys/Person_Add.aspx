<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Person_Add" %>
<html>
<head><title>学生注册</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>姓名：</td><td><asp:TextBox ID="Name" runat="server" /></td></tr>
  <tr><td>学号：</td><td><asp:TextBox ID="User_Id" runat="server" /></td></tr>
  <tr><td>密码：</td><td><asp:TextBox ID="Pwd" runat="server" /></td></tr>
  <tr><td>性别：</td><td><asp:DropDownList ID="Sex" runat="server" /></td></tr>
  <tr><td>年龄：</td><td><asp:TextBox ID="Age" runat="server" /></td></tr>
  <tr><td>专业：</td><td><asp:TextBox ID="Speciality" runat="server" /></td></tr>
  <tr><td>年级：</td><td><asp:DropDownList ID="YearDrop" runat="server">
    <asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>班级：</td><td><asp:DropDownList ID="ClassDrop" runat="server">
    <asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td colspan="2">
    <asp:Button ID="btn_Save" runat="server" Text="注册" />
    <asp:Button ID="btn_Return" runat="server" Text="关闭" />
  </td></tr>
</table>
</form>
</body>
</html>
