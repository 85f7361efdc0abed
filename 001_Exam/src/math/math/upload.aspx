<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.upload" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传</title></head>
<body>
    <form id="form1" runat="server">
        <p>上传文件</p>
    </form>
</body>
</html>
