<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.admin_ExamPaper" %>
<html>
<head><title>题库管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>题库管理</h3>
科目：<asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" />
题型：<asp:DropDownList ID="DropQuestion" runat="server" AutoPostBack="true" />
<asp:Button ID="ButAdd" runat="server" Text="添加试题" />
<a href="ExamPaper.aspx?Subject_Id=<%= Subject_Id.SelectedValue %>&Subject_Name=<%= Server.UrlEncode(Subject_Id.SelectedItem == null ? "" : Subject_Id.SelectedItem.Text) %>&ExamTest_Id=&ExamTest_Name=题库" target="_blank">预览试题</a>
<table border="1" width="100%">
<asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("Question_Id") %></td>
  <td><a href="admin_SeeQuestion.aspx?Id=<%# Eval("Question_Id") %>&typename=<%# Server.UrlEncode(Eval("name").ToString()) %>" target="_blank"><%# Server.HtmlEncode(StripHTMLPage(Eval("Content").ToString())) %></a></td>
  <td><%# Eval("Score") %></td>
  <td><a href="<%# GetUrl(Eval("Type_Id").ToString(), "id=" + Eval("Question_Id") + "&typeid=" + Eval("Type_Id") + "&typename=" + Server.UrlEncode(Eval("name").ToString())) %>" target="_blank">修改</a></td>
  <td><a href="Del.aspx?Question_id=<%# Eval("Question_Id") %>&Subject_Id=<%# Eval("Subject_Id") %>&TypeId=<%# Eval("Type_Id") %>" onclick="return confirm('确定删除?')">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
</form>
</body>
</html>
