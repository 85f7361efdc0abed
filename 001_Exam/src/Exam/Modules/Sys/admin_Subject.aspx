<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_Subject" %>
<html>
<head><title>科目管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>科目管理</h3>
<table border="1">
  <tr><th>编号</th><th>科目</th><th>考试时间</th><th></th></tr>
  <asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("Subject_Id") %></td><td><%# Eval("Name") %></td><td><%# Eval("ExamTime") %></td>
    <td><a href="admin_Subject_Edit.aspx?id=<%# Eval("Subject_Id") %>">修改</a>
      <a href="Del.aspx?Subject_Id=<%# Eval("Subject_Id") %>" onclick="return confirm('确定删除?')">删除</a></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="btn_Add" runat="server" Text="添加科目" />
<asp:Button ID="ButRut" runat="server" Text="返回" Visible="false" />
<asp:Label ID="Label1" runat="server" Visible="false" />
</form>
</body>
</html>
