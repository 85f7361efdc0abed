<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin.admin.UserTb_Qywx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>同步企业微信通讯录</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="tb_user" runat="server" Text="同步企业微信通讯录" OnClick="tb_user_Click" /></p>
        <p><asp:Label ID="lbl_result" runat="server" /></p>
    </form>
</body>
</html>
