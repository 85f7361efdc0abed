<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.ViewPaper" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>成绩</title>
</head>
<body>
    <p>得分：<asp:Label ID="lbl_total" runat="server" /></p>
    <p><a href="default.aspx">返回</a></p>
</body>
</html>
