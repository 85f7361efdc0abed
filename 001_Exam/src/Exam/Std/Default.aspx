<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.Std.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学生首页</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>待考试卷 <asp:Label ID="lbl_count" runat="server" /></p>
        <ul>
            <li><a href="../Exam/Waiting.aspx">待考试卷</a></li>
            <li><a href="../Exam/examed.aspx">已考试卷</a></li>
            <li><a href="../Exam/intro.aspx">考试说明</a></li>
        </ul>
    </form>
</body>
</html>
