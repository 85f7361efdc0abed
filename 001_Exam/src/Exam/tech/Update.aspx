<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.Update" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="ph_mul" runat="server"><textarea id="newcnt" rows="8" cols="60"><%= HttpUtility.HtmlEncode(v) %></textarea></asp:PlaceHolder>
        <asp:PlaceHolder ID="ph_simple" runat="server"><input type="text" id="newcnt" value="<%= HttpUtility.HtmlAttributeEncode(v) %>" /></asp:PlaceHolder>
        <input type="button" value="保存" onclick="save()" />
    </form>
    <script type="text/javascript">
        function save() {
            var x = new XMLHttpRequest();
            x.open('POST', 'ajax/update.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { alert('已保存'); };
            x.send('t=<%= HttpUtility.UrlEncode(t) %>&id=<%= id %>&newcnt=' + encodeURIComponent(encodeURIComponent(document.getElementById('newcnt').value)));
        }
    </script>
</body>
</html>
