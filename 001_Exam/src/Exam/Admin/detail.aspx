<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.Admin.detail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>试题</title>
    <asp:PlaceHolder ID="ph_pc" runat="server"><style type="text/css">body { width: 800px; margin: 0 auto; }</style></asp:PlaceHolder>
    <asp:PlaceHolder ID="ph_mobile" runat="server"><meta name="viewport" content="width=device-width, initial-scale=1" /></asp:PlaceHolder>
</head>
<body>
    <form id="form1" runat="server">
        <div class="question"><asp:Label ID="lbl_content" runat="server" /></div>
        <asp:PlaceHolder ID="ph_opts" runat="server" Visible="false">
            <table class="opts col<%= col %>"><tr>
                <td><asp:Literal ID="opta" runat="server" /></td><td><asp:Literal ID="optb" runat="server" /></td><td><asp:Literal ID="optc" runat="server" /></td>
                <td><asp:Literal ID="optd" runat="server" /></td><td><asp:Literal ID="opte" runat="server" /></td><td><asp:Literal ID="optf" runat="server" /></td>
            </tr></table>
        </asp:PlaceHolder>
        <p>答案：<asp:Label ID="lbl_answer" runat="server" /></p>
        <p>解析：<asp:Label ID="lbl_analyse" runat="server" /></p>
    </form>
</body>
</html>
