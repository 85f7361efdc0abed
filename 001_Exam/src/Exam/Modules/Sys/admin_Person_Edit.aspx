<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Admin_Person_Add" %>
<html>
<head><title>学生</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>姓名：</td><td><asp:TextBox ID="Name" runat="server" /></td></tr>
  <tr><td>学号：</td><td><asp:TextBox ID="User_Id" runat="server" /></td></tr>
  <tr><td>密码：</td><td><asp:TextBox ID="Pwd" runat="server" /></td></tr>
  <tr><td>性别：</td><td><asp:DropDownList ID="Sex" runat="server">
    <asp:ListItem Value="0">女</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>年龄：</td><td><asp:TextBox ID="Age" runat="server" /></td></tr>
  <tr><td>身份：</td><td><asp:DropDownList ID="Limit_Id" runat="server" /></td></tr>
  <tr><td>学院：</td><td><asp:TextBox ID="txtIntroduction" runat="server" /></td></tr>
  <tr><td>专业：</td><td><asp:TextBox ID="Speciality" runat="server" /></td></tr>
  <tr><td>年级：</td><td><asp:DropDownList ID="YearDrop" runat="server">
    <asp:ListItem></asp:ListItem><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem>
    <asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>班级：</td><td><asp:DropDownList ID="ClassDrop" runat="server">
    <asp:ListItem></asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" />
    <asp:Button ID="ButClose" runat="server" Text="关闭" Visible="false" /></td></tr>
</table>
</form>
</body>
</html>
