<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.Vote_Users_Imports" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>导入考生</title></head>
<body>
    <form id="form1" runat="server">
        <p>Excel 文件（列：姓名、员工号、部门、密码） <asp:FileUpload ID="fudExcel" runat="server" /></p>
        <p><asp:CheckBox ID="cb_del" runat="server" Text="先清空全部考生" /></p>
        <p><asp:Button ID="Button1" runat="server" Text="导入" OnClick="btnUpload_Click" /></p>
    </form>
</body>
</html>
