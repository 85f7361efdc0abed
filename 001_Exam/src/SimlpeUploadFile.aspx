<%@ Page Language="C#" AutoEventWireup="true" Inherits="SimlpeUploadFile" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传</title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:FileUpload ID="f" runat="server" /> <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
