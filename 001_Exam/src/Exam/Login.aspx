<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.WebForm1" %>
<html>
<head><title>登录</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Image ID="Image1" runat="server" AlternateText="在线考试" />
<asp:Label ID="Label3" runat="server" Text="在线考试系统" /><br />
<asp:Label ID="Label1" runat="server" Text="用户名:" /><asp:TextBox ID="TextBox1" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ErrorMessage="请输入用户名" /><br />
<asp:Label ID="Label2" runat="server" Text="密码:" /><asp:TextBox ID="TextBox2" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2" ErrorMessage="请输入密码" /><br />
<asp:RadioButton ID="RadioButton1" runat="server" GroupName="Lx" Text="考生" Checked="true" />
<asp:RadioButton ID="RadioButton2" runat="server" GroupName="Lx" Text="导师" />
<asp:Button ID="Button1" runat="server" Text="登录" /><br />
<asp:HyperLink ID="HyperLink1" runat="server" /><asp:HyperLink ID="HyperLink2" runat="server" />
</form>
</body>
</html>
