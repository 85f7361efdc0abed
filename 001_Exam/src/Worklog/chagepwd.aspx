<%@ Page Language="C#" AutoEventWireup="true" Inherits="Worklog.chagepwd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改密码</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>新密码 <asp:TextBox ID="pwd" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="pwd" ErrorMessage="请填写新密码" /></p>
        <p><asp:Button ID="btn_submit" runat="server" Text="修改" OnClick="btn_submit_Click" /></p>
    </form>
</body>
</html>
