<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.my.auto_setscore" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>交卷成功</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>交卷成功，客观题得分：<asp:Label ID="lbl_score" runat="server" /></p>
    </form>
</body>
</html>
