<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Admin" %>
<html>
<head><title>Admin</title></head>
<body>
<form id="Form1" method="post" runat="server">
</form>
</body>
</html>
