<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.admin_teacher" %>
<html>
<head><title>教师与管理员</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>教师与管理员</h3>
<table border="1">
  <tr><th>用户名</th><th>姓名</th><th>性别</th><th>年龄</th><th>专业</th><th>身份</th><th></th></tr>
  <asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("User_Id") %></td><td><%# Eval("name") %></td><td><%# GetSex(Eval("Sex").ToString()) %></td><td><%# Eval("Age") %></td>
    <td><%# Eval("Speciality") %></td><td><%# Eval("Limitname") %></td>
    <td><a href="admin_teacher_Edit.aspx?id=<%# Eval("Person_Id") %>">修改</a></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="btn_Add" runat="server" Text="添加" />
</form>
</body>
</html>
