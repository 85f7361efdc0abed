<%@ Page Language="C#" AutoEventWireup="true" Inherits="helpdesk.helpdesk.Pages" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>考试</title>
    <style>.line { display: inline-block; width: 6em; border-bottom: 1px solid #000; } .tdLabel { padding-top: 1em; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbl_title" runat="server" /></h3>
        <p>剩余时间 <span id="countdown"></span></p>
        <p>姓名 <asp:TextBox ID="truename" runat="server" /> 部门 <asp:TextBox ID="dept" runat="server" />
            用户名 <asp:TextBox ID="username" runat="server" /> 手机 <asp:TextBox ID="mobile" runat="server" /></p>
        <table>
            <asp:Panel ID="content" runat="server" />
        </table>
        <p><asp:Button ID="Button1" runat="server" Text="交卷" OnClick="Button1_Click" /></p>
    </form>
    <script>
        // Counts down to the end of the allowed time, then hands the paper in.
        var end = new Date("<%= during %>".replace(/-/g, "/"));
        var timer = setInterval(function () {
            var s = Math.floor((end - new Date()) / 1000), b = document.getElementById("Button1");
            if (isNaN(s)) { clearInterval(timer); return; }
            if (s <= 0) { clearInterval(timer); if (b && !b.disabled) b.click(); return; }
            document.getElementById("countdown").innerHTML = Math.floor(s / 60) + ":" + ("0" + s % 60).slice(-2);
        }, 1000);
    </script>
</body>
</html>
