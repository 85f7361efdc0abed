<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_Type" %>
<html>
<head><title>题型列表</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>题型列表</h3>
<table border="1">
  <tr><th>编号</th><th>题型</th><th></th></tr>
  <asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("type_id") %></td><td><%# Eval("name") %></td>
    <td><a href="admin_Type_Edit.aspx?id=<%# Eval("type_id") %>">修改</a></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<a href="admin_Type_Edit.aspx">添加题型</a>
</form>
</body>
</html>
