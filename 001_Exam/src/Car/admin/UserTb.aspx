<%@ Page Language="C#" AutoEventWireup="true" Inherits="Car.admin.UserTb" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>同步企业微信通讯录</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="tb_user" runat="server" Text="同步企业微信通讯录" OnClick="tb_user_Click" /></p>
    </form>
</body>
</html>
