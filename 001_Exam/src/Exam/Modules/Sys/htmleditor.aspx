<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.HtmlEditor" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html>
<head><title>编辑器</title></head>
<body>
<form id="Form1" method="post" runat="server">
<FTB:FreeTextBox ID="FreeTextBox1" runat="server" />
<br /><asp:Button ID="Button1" runat="server" Text="确定" OnClientClick="opener.document.getElementById('Content').value=document.getElementById('FreeTextBox1').value;window.close();return false;" />
<asp:Button ID="Button2" runat="server" Text="关闭" />
</form>
</body>
</html>
