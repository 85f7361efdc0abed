<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin.Wx_Users_TongBu" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>同步企业微信用户</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="btn_staff_tb" runat="server" Text="同步企业微信用户" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
