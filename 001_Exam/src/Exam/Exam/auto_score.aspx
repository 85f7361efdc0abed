<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.Exam.Auto_Score" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>客观题得分</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>客观题得分：<asp:Label ID="lbl_score" runat="server" /></p>
        <p><a href="default.aspx">返回</a></p>
    </form>
</body>
</html>
