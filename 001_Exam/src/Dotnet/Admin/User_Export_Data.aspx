<%@ Page Language="C#" AutoEventWireup="true" Inherits="Dotnet.Admin.User_Export_Data" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>导出</title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbl_title" runat="server" /></h3>
        <asp:HiddenField ID="hf_sql" runat="server" />
        <p><asp:Button ID="Button1" runat="server" Text="导出Excel" OnClick="Button1_Click" />
            <asp:Button ID="Button2" runat="server" Text="关闭" UseSubmitBehavior="false" OnClientClick="if (parent.layer) parent.layer.closeAll(); return false;" /></p>
    </form>
</body>
</html>
