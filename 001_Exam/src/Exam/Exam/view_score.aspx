<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam.view_score" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>答卷</title>
    <style>.myAnswer { color: #c00; } .rightAnswer { color: #080; } .qtype { font-weight: bold; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbl_title" runat="server" /></h3>
        <asp:Label ID="lbl_expiredate" runat="server" Visible="false" />
        <asp:Panel ID="pnl_intro" runat="server" Visible="false"><asp:Label ID="lbl_intro" runat="server" /></asp:Panel>
        <p>姓名 <asp:Label ID="truename" runat="server" /> 编号 <asp:Label ID="staffcode" runat="server" /> 部门 <asp:Label ID="dept" runat="server" /></p>
        <table>
            <asp:Panel ID="content" runat="server" />
        </table>
    </form>
</body>
</html>
