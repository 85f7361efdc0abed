<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam.ViewPaper" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>试卷：<asp:Label ID="lbl_papername" runat="server" /></p>
        <p>得分：<asp:Label ID="lbl_myscore" runat="server" /> / 总分：<asp:Label ID="lbl_totalscore" runat="server" /></p>
        <p>考试时间：<asp:Label ID="lbl_adddate" runat="server" /></p>
        <p><a href="<%= apppath %>Exam/Exam/default.aspx">返回</a></p>
    </form>
</body>
</html>
