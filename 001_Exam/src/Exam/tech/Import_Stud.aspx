<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.Import_Stud" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>同步考生</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>把用户表的全部用户同步为考生（已有的更新姓名和部门）。</p>
        <asp:Button ID="Button1" runat="server" Text="同步" OnClick="Button1_Click" />
        <a href="exam_users.aspx">考生</a>
    </form>
</body>
</html>
