<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.MyProfile" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>修改密码</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>编号 <asp:Label ID="lbl_uid" runat="server" /></p>
        <p>用户名 <asp:TextBox ID="username" runat="server" ReadOnly="true" /></p>
        <p>新密码 <asp:TextBox ID="pwd" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="txt_submits" runat="server" Text="保存" OnClick="txt_submits_Click" /> <a href="default.aspx">返回</a></p>
    </form>
</body>
</html>
