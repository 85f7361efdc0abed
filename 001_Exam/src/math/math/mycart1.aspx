<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.MyCart1" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>试题篮</title></head>
<body>
    <form id="form1" runat="server">
        <p>试题篮里的题目 <span id="cart"></span></p>
    </form>
</body>
</html>
