<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.my.Doing" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>考试</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hf_newid" runat="server" />
        <h3><asp:Label ID="lbl_title" runat="server" /></h3>
        <p>剩余时间 <span id="countdown"></span></p>
        <table>
            <tr><td>姓名</td><td><asp:TextBox ID="truename" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="truename" ErrorMessage="请填写姓名" /></td>
                <td>部门</td><td><asp:TextBox ID="dept" runat="server" /></td></tr>
            <tr><td>编号</td><td><asp:TextBox ID="staffcode" runat="server" /></td><td>手机</td><td><asp:TextBox ID="mobile" runat="server" /></td></tr>
            <asp:Panel ID="content" runat="server" />
        </table>
        <asp:Button ID="Button1" runat="server" Text="交卷" OnClick="Button1_Click" />
    </form>
    <script>
        var end = new Date("<%= during %>".replace(" ", "T"));
        setInterval(function () {
            var s = Math.max(0, Math.floor((end - new Date()) / 1000));
            document.getElementById("countdown").textContent = Math.floor(s / 60) + ":" + ("0" + s % 60).slice(-2);
        }, 1000);
    </script>
</body>
</html>
