<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Logout" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>退出</title></head>
<body>
    <form id="form1" runat="server">
        <p>您已退出。 <a href="../Worklog/login.aspx">重新登录</a></p>
    </form>
</body>
</html>
