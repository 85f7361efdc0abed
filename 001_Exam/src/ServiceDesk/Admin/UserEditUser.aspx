<%@ Page Language="C#" MasterPageFile="Basic.Master" AutoEventWireup="true" Inherits="ServiceDesk.Admin.UserEditUser" Title="用户" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script>
        // Shows the avatar; the file picked is uploaded through ServiceDesk/Api/Upload and its path goes to image_small.
        function ResetImg(small, big) { document.getElementById("img_avtor").src = small; }
        function uploadAvtor(input) {
            var data = new FormData(); data.append("file", input.files[0]);
            var x = new XMLHttpRequest(); x.open("POST", "../Api/Upload.aspx");
            x.onload = function () { var p = JSON.parse(x.responseText).name; document.querySelector("input[id$=image_small]").value = p; ResetImg(p, p); };
            x.send(data);
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="body" runat="server">
        <p>用户名 <asp:TextBox ID="username" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请填写用户名" /></p>
        <asp:PlaceHolder ID="pl_pwd" runat="server"><p>密码 <asp:TextBox ID="password" runat="server" TextMode="Password" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="password" ErrorMessage="请填写密码" /></p></asp:PlaceHolder>
        <p>头像 <img id="img_avtor" src="" alt="" style="max-width:60px" /> <input type="file" id="f_avtor" onchange="uploadAvtor(this)" />
            <asp:TextBox ID="image_small" runat="server" /><asp:TextBox ID="image_big" runat="server" style="display:none" /></p>
        <p>显示名 <asp:TextBox ID="displayname" runat="server" /></p>
        <p>邮件 <asp:TextBox ID="email" runat="server" /></p>
        <p>部门 <asp:TextBox ID="department" runat="server" /></p>
        <p>电话 <asp:TextBox ID="tel" runat="server" /></p>
        <p>传真 <asp:TextBox ID="fax" runat="server" /></p>
        <p>办公室 <asp:TextBox ID="office" runat="server" /></p>
        <p>职务 <asp:TextBox ID="title" runat="server" /></p>
        <p>手机 <asp:TextBox ID="mobile" runat="server" /></p>
        <p>员工号 <asp:TextBox ID="staffcode" runat="server" /></p>
        <p>性别 <asp:DropDownList ID="sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></p>
        <p>自我简介 <asp:TextBox ID="intro" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" />
            <asp:Button ID="update" runat="server" Text="保存" OnClick="update_Click" />
            <asp:Button ID="del" runat="server" Text="删除" OnClick="del_Click" CausesValidation="false" OnClientClick="return confirm('删除这个用户？');" /></p>
</asp:Content>
