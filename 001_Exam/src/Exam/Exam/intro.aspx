<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam.intro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考试说明</title>
</head>
<body>
    <h3>考试说明</h3>
    <p>在“待考试卷”中选择试卷开始考试，在规定时间内答题并交卷；客观题（单选、多选、判断）交卷后自动评分，主观题由老师批阅。</p>
    <p><a href="default.aspx">我的考试</a></p>
</body>
</html>
