<%@ Page Language="C#" AutoEventWireup="true" Inherits="ServiceDesk.Deny" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>没有权限</title></head>
<body>
    <form id="form1" runat="server">
        <p>没有权限访问此页面。</p>
    </form>
</body>
</html>
