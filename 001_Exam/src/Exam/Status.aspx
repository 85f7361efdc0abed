<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Status" %>
<html>
<head><title>个人信息</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3><asp:Label ID="Label1" runat="server" /></h3>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" ShowHeader="false">
<Columns><asp:TemplateColumn><ItemTemplate>
账号: <%# Eval("id") %> 姓名: <%# Eval("姓名") %><br />
<asp:Label ID="Label6" runat="server" Text="留言:" /><asp:TextBox ID="TextBox2" runat="server" TextMode="MultiLine" />
<asp:Button ID="Button1" runat="server" CommandName="Edit" Text="发送" />
<asp:Button ID="Button2" runat="server" CommandName="Cancel" Text="关闭" />
</ItemTemplate></asp:TemplateColumn></Columns>
</asp:DataGrid>
</form>
</body>
</html>
