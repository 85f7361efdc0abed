<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam._default" %>
<html>
<head><title>default</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
