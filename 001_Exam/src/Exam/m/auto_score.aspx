<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.auto_score" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>交卷成功</title>
</head>
<body>
    <p>交卷成功。客观题已自动评分，主观题由老师批阅。</p>
    <p><a href="examed_list.aspx">已考试卷</a> <a href="default.aspx">返回</a></p>
</body>
</html>
