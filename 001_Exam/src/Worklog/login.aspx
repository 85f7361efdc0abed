<%@ Page Language="C#" AutoEventWireup="true" Inherits="Worklog.login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>用户名 <asp:TextBox ID="username" runat="server" /></p>
        <p>密码 <asp:TextBox ID="pwd" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btn_login" runat="server" Text="登录" OnClick="btn_login_Click" /></p>
    </form>
</body>
</html>
