<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.TechQ" %>
<html>
<head><title>成绩</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3><asp:Label ID="Label1" runat="server" /></h3>
<asp:Label ID="Label2" runat="server" /><asp:DropDownList ID="DropDownList1" runat="server" />
<asp:Button ID="Button1" runat="server" Text="查询" />
<asp:Label ID="Label3" runat="server" />
<asp:DataGrid ID="DataGrid1" runat="server" />
</form>
</body>
</html>
