<%@ Page Language="C#" AutoEventWireup="true" Inherits="Car.admin.qywx_setting_3" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信事件设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>URL <asp:TextBox ID="txt_url" runat="server" ReadOnly="true" /></p>
        <p>Token <asp:TextBox ID="txt_token" runat="server" /></p>
        <p>EncodingAESKey <asp:TextBox ID="txt_aes" runat="server" /></p>
        <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></p>
    </form>
</body>
</html>
