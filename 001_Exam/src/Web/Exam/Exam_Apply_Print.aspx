<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Apply_Print" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>检查申请单打印</title></head>
<body>
<form id="frmPrint" runat="server">
    <%-- The request printout: the print template and the request as XML go to the browser's ActiveX print control, which is
         not rebuilt here; the page shows what it would print. --%>
    <p>打印模板：<span id="prtPath"><%= Server.HtmlEncode(strPrtMPath) %></span><%= BarFlag == "true" ? "（条码）" : "" %></p>
    <pre id="xmlExamApplyNote"><%= Server.HtmlEncode(xmlExamApplyNote.Replace("\\r\\n", "\n")) %></pre>
    <asp:HiddenField ID="h_PrintPrivew" runat="server" Value="1" />
    <input type="button" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
