<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam.Ques_Edit" %>
<%-- The code file is Ques_Edit.ascx.cs, but its class is a Page: it is served as a page. --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑试题</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>试题 <%= id %>，课程 <asp:DropDownList ID="ddl_coursename" runat="server" /></p>
        <asp:PlaceHolder ID="ph_add" runat="server" />
    </form>
</body>
</html>
