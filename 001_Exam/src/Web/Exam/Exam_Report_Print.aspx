<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_Print" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检查报告打印</title>
</head>
<body>
<form id="form1" runat="server">
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
</form>
</body>
</html>
