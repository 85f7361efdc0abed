<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.admin_Exam" %>
<html>
<head><title>考试安排</title>
<script type="text/javascript">function SeeExam(id) { window.open('Admin_Exam_See.aspx?Exam_id=' + id, 'see', 'width=640,height=480'); }</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<h3>考试安排</h3>
科目：<asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" />
<asp:Button ID="btn_Exam_Add" runat="server" Text="添加考试" />
<table border="1">
  <tr><th>编号</th><th>考试</th><th>试卷</th><th>开始时间</th><th>结束时间</th><th></th></tr>
  <asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("Exam_id") %></td><td><%# Eval("Exam_name") %></td><td><%# Eval("Paper_name") %></td>
    <td><%# Eval("Exam_start_time") %></td><td><%# Eval("Exam_End_time") %></td>
    <td><a href="Admin_Exam_See.aspx?Exam_id=<%# Eval("Exam_id") %>" onclick="SeeExam(<%# Eval("Exam_id") %>);return false;">查看</a>
      <a href="Admin_Exam_Edit.aspx?Exam_id=<%# Eval("Exam_id") %>">修改</a>
      <a href="Del.aspx?Exam_id=<%# Eval("Exam_id") %>&Subject_Id=<%# Eval("Subject_id") %>" onclick="return confirm('确定删除?')">删除</a></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
</form>
</body>
</html>
