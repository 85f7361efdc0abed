<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>医院信息系统登录</title></head>
<body>
    <form id="form1" runat="server">
        <h3>医院信息系统登录</h3>
        <p>账号：<asp:TextBox ID="txtAccount" runat="server" /></p>
        <p>密码：<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" /> <asp:Label ID="lblMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
