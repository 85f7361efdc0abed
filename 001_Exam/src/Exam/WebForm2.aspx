<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.WebForm2" %>
<html>
<head><title>WebForm2</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:DataGrid ID="DataGrid1" runat="server" />
<asp:DataGrid ID="DataGrid2" runat="server" AutoGenerateColumns="false">
<Columns><asp:TemplateColumn><ItemTemplate><asp:Label ID="Label7" runat="server" Text='<%# ((System.Data.DataRowView)Container.DataItem)[1] %>' /></ItemTemplate></asp:TemplateColumn></Columns>
</asp:DataGrid>
<asp:DataGrid ID="DataGrid3" runat="server" />
<asp:Label ID="Label6" runat="server" />
</form>
</body>
</html>
