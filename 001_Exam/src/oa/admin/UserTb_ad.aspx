<%@ Page Language="C#" AutoEventWireup="true" Inherits="oa.admin.UserTb_ad" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>同步域用户</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="tb_user" runat="server" Text="同步域用户" OnClick="tb_user_Click" /></p>
        <p><asp:Label ID="lbl_result" runat="server" /></p>
    </form>
</body>
</html>
