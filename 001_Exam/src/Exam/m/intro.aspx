<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.Intro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>考试说明</title>
</head>
<body>
    <h3>考试说明</h3>
    <p>在“待考试卷”中选择试卷开始考试，在规定时间内答题并交卷；客观题交卷后自动评分，主观题由老师批阅。</p>
    <p><a href="default.aspx">返回</a></p>
</body>
</html>
