<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.OnlineExam" %>
<html>
<head><title>考试信息</title>
<script type="text/javascript">
function selectTypeId() {
  var d = parent.frames[1].document;
  d.getElementById('TxtTypeid').value = document.getElementById('ddlTypeID').value;
  d.forms[0].submit();
}
function toLogout() {
  parent.frames[1].location.href = 'logout.aspx?PaperId=<%= paperId1.Text %>&ExamID=<%= ExamID.Text %>&Person_id=<%= Person_Id.Text %>&type_id=' + document.getElementById('ddlTypeID').value;
}
window.onunload = function () { document.getElementById('stuid').value = '1'; document.forms[0].submit(); };
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<h3><asp:Label ID="lbl_Title" runat="server" /></h3>
考生：<asp:Label ID="lbl_stuName" runat="server" /> 考试时间：<asp:Label ID="lbl_time" runat="server" /><br />
<asp:Label ID="lbl_test" runat="server" /><br />
题型：<asp:DropDownList ID="ddlTypeID" runat="server" />
<input type="button" value="交卷" onclick="toLogout();" />
<input type="hidden" id="stuid" runat="server" />
<asp:Label ID="paperId1" runat="server" Visible="false" /><asp:Label ID="ExamID" runat="server" Visible="false" /><asp:Label ID="Person_Id" runat="server" Visible="false" />
</form>
</body>
</html>
