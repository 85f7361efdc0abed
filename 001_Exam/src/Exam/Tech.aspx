<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Tech" %>
<%@ Import Namespace="System.Data" %>
<html>
<head><title>导师</title></head>
<body>
<h3><%= Server.HtmlEncode((string)Session["导师名"]) %></h3>
<a href="AddQ.aspx">组卷</a>
<ul><% foreach (DataRow r in Papers.Rows) { %><li><a href="TechQ.aspx?Id=<%= r[0] %>"><%= Server.HtmlEncode(r[1].ToString()) %></a></li><% } %></ul>
</body>
</html>
