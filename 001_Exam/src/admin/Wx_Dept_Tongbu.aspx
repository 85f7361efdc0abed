<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin.Wx_Dept_Tongbu" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>同步企业微信部门</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="btn_dept_tb" runat="server" Text="同步企业微信部门" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
