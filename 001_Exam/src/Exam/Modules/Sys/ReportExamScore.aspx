<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.DAL.ReportExamScore" %>
<%@ Register TagPrefix="CR" Namespace="CrystalDecisions.Web" Assembly="CrystalDecisions" %>
<html>
<head><title>成绩报表</title></head>
<body>
<form id="Form1" method="post" runat="server">
导出格式：<asp:DropDownList ID="ddlFormat" runat="server">
  <asp:ListItem>Rich Text (RTF)</asp:ListItem><asp:ListItem>Portable Document (PDF)</asp:ListItem>
  <asp:ListItem>MS Word (DOC)</asp:ListItem><asp:ListItem>MS Excel (XLS)</asp:ListItem>
</asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="导出" />
<asp:Button ID="btnPrint" runat="server" Text="打印" OnClientClick="window.print();return false;" />
<asp:TextBox ID="TextBox1" runat="server" Visible="false" />
<CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
</form>
</body>
</html>
