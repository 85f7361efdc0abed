<%@ Page Language="C#" AutoEventWireup="true" Inherits="Car.admin.qywx_setting_2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信消息设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>URL <asp:TextBox ID="txt_url" runat="server" ReadOnly="true" /></p>
        <p>Token <asp:TextBox ID="txt_token" runat="server" /></p>
        <p>EncodingAESKey <asp:TextBox ID="txt_aes" runat="server" /></p>
        <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></p>
        <p><asp:CheckBox ID="cb_wx_notice" runat="server" Text="开启企业微信通知" AutoPostBack="true" OnCheckedChanged="cb_wx_notice_CheckedChanged" /></p>
        <p>接收人 <asp:TextBox ID="txt_toUser" runat="server" /> <asp:Button ID="btn_test" runat="server" Text="发送测试通知" OnClick="btn_test_Click" /></p>
    </form>
</body>
</html>
