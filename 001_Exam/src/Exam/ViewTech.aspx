<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.ViewTech" %>
<html>
<head><title>ViewTech</title></head>
<body>
<form id="Form1" method="post" runat="server">
</form>
</body>
</html>
