<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam._default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的考试</title>
</head>
<body>
    <p>欢迎，<%= HttpUtility.HtmlEncode(username) %></p>
    <ul>
        <li><a href="Waiting.aspx">待考试卷</a></li>
        <li><a href="examed.aspx">已考试卷</a></li>
    </ul>
</body>
</html>
