<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_SeeQuestion" %>
<html>
<head><title>查看试题</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Label ID="Label1" runat="server" />
<div><%= ShowContent %></div>
<div><%= ShowAnswer %></div>
<asp:Button ID="Button1" runat="server" Text="关闭" />
</form>
</body>
</html>
