<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.NowExam" %>
<html>
<head><title>正在进行的考试</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>正在进行的考试</h3>
<table border="1">
  <tr><th>编号</th><th>考试</th><th>科目</th><th>开始时间</th><th>结束时间</th><th></th></tr>
  <asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("Exam_id") %></td><td><%# Eval("Exam_name") %></td><td><%# Eval("Subject_name") %></td>
    <td><%# Eval("Exam_start_time") %></td><td><%# Eval("Exam_End_time") %></td>
    <td><a href="Admin_OnlineExam.aspx?SubjectName=<%# Server.UrlEncode(Eval("Subject_name").ToString()) %>&ExamName=<%# Server.UrlEncode(Eval("Exam_name").ToString()) %>">监控</a></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
</form>
</body>
</html>
