<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_Templet_Bottom" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查报告模板</title>
    <script type="text/javascript">
        function ClickRowCss(i) {
            var rows = document.querySelectorAll('#sgv1 tr[id]'), c = [];
            for (var k = 0; k < rows.length; k++) rows[k].style.background = rows[k].id == String(i) ? '#cde' : '';
            var cells = document.getElementById(String(i)).cells;
            for (var j = 0; j < cells.length; j++) c.push(cells[j].textContent.replace(/\u00a0/g, ''));
            if (parent.pick) parent.pick(c);
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:HiddenField ID="Hidden_HospitalID" runat="server" />
    <asp:HiddenField ID="Hidden_ExamClass" runat="server" /><asp:HiddenField ID="Hidden_ExamSubClass" runat="server" />
    <asp:HiddenField ID="Hidden_TempletName" runat="server" /><asp:HiddenField ID="Hidden_PhoneticCode" runat="server" />
    <asp:Button ID="Btn_Search" runat="server" Text="查找" OnClick="Btn_Search_Click" style="display:none" />
    <yyc:SmartGridView ID="sgv1" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="15" OnRowDataBound="sgv1_RowDataBound"
        OnPageIndexChanging="sgv1_PageIndexChanging" />
</form>
</body>
</html>
