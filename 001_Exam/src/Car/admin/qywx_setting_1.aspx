<%@ Page Language="C#" AutoEventWireup="true" Inherits="Car.admin.qywx_setting_1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>CorpID <asp:TextBox ID="txt_corpid" runat="server" /></p>
        <p>Secret <asp:TextBox ID="txt_secret" runat="server" /></p>
        <p>AgentId <asp:TextBox ID="txt_agentId" runat="server" /></p>
        <p>通讯录Secret <asp:TextBox ID="txt_appSecret" runat="server" /></p>
        <p>登录地址 <asp:TextBox ID="txt_return_url" runat="server" /></p>
        <p>回调地址 <asp:Label ID="lbl_return_url" runat="server" /> <asp:Label ID="lbl_url2" runat="server" /></p>
        <p>可信域名 <asp:TextBox ID="lbl_host" runat="server" ReadOnly="true" /> <asp:TextBox ID="lbl_host2" runat="server" ReadOnly="true" /></p>
        <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></p>
    </form>
</body>
</html>
