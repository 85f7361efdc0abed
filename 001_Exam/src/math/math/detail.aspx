<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.detail" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>题目</title></head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="ph_pc" runat="server">
            <p><asp:Label ID="lbl_typesname" runat="server" /> <asp:Label ID="lbl_papername" runat="server" /></p>
            <div class="question"><asp:Label ID="lbl_content" runat="server" /></div>
            <asp:PlaceHolder ID="ph_opts" runat="server" Visible="false">
                <table class="opts" data-col="<%= col %>">
                    <tr><td><asp:Literal ID="opta" runat="server" /></td><td><asp:Literal ID="optb" runat="server" /></td><td><asp:Literal ID="optc" runat="server" /></td></tr>
                    <tr><td><asp:Literal ID="optd" runat="server" /></td><td><asp:Literal ID="opte" runat="server" /></td><td><asp:Literal ID="optf" runat="server" /></td></tr>
                </table>
            </asp:PlaceHolder>
            <p>答案：<asp:Label ID="lbl_answer" runat="server" /></p>
            <p>解析：<asp:Label ID="lbl_analyse" runat="server" /></p>
            <p>视频：<asp:Label ID="lbl_videopath" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="ph_mobile" runat="server" Visible="false"><a href="detail.aspx?id=<%= id %>">题目 <%= id %></a></asp:PlaceHolder>
    </form>
</body>
</html>
