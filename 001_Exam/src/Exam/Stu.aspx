<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Stu" %>
<%@ Import Namespace="System.Data" %>
<html>
<head><title>考生</title></head>
<body>
<h3><%= Server.HtmlEncode(Me["姓名"].ToString()) %></h3>
<% if (Session["分数"] != null) { %><p>上次得分: <%= Session["分数"] %></p><% } %>
<ul><% foreach (DataRow r in Papers.Rows) { %><li><a href="Question.aspx?ID=<%= r[0] %>"><%= Server.HtmlEncode(r[1].ToString()) %></a></li><% } %></ul>
<a href="SelfTest.aspx?cl=<%= Server.UrlEncode("全部") %>&zy=<%= Server.UrlEncode(Me["专业"].ToString()) %>&lv=1&sl=5&ms=5&ip=5&tf=5">自测</a>
<ul><% foreach (DataRow r in Teachers.Rows) { %><li><a href="Status.aspx?id=<%= r[0] %>">给<%= Server.HtmlEncode(r[1].ToString()) %>留言</a></li><% } %></ul>
</body>
</html>
