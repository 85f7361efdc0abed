<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.logout" %>
<html>
<head><title>交卷</title>
<script type="text/javascript">function returnShow() { document.body.style.cursor = 'wait'; }</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Label ID="lblinfo" runat="server" /><br />
<asp:Label ID="Label1" runat="server" /><br />
<asp:Button ID="btnsave" runat="server" Text="确定" />
<asp:Button ID="btnEsc" runat="server" Text="返回" />
<asp:Label ID="paperId" runat="server" Visible="false" /><asp:Label ID="ExamID" runat="server" Visible="false" />
<asp:Label ID="Person_Id" runat="server" Visible="false" /><asp:Label ID="Type_id" runat="server" Visible="false" />
</form>
</body>
</html>
