<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Apply_Main_PatInHos" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>选择床位</title>
    <script type="text/javascript" src="Exam.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="gvInfo_PageIndexChanging" OnRowDataBound="gvInfo_RowDataBound" />
    <input type="button" value="选择" onclick="SelBed()" /> <input type="button" value="关闭" onclick="window.close()" />
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
</form>
<script type="text/javascript">
    // A row is chosen by a click (or a double click, which also takes it): its patient goes back to the request page.
    var selected = null;
    function ClickRowCss(i) {
        if (selected != null) $id(selected).style.backgroundColor = '';
        selected = String(i); $id(selected).style.backgroundColor = '#cce0ff';
    }
    function SelBed() {
        var e = window.event, tr = e && e.type == 'dblclick' ? (e.target || e.srcElement).closest('tr') : (selected != null ? $id(selected) : null);
        if (!tr) { alert('请选择病人！'); return; }
        var pid = tr.getAttribute('PatientID'), adm = tr.getAttribute('AdmissionID');
        var p = Web.Exam.Exam_Apply_Main_PatInHos.GetPatientMasterInfo(pid, $id('hid_HospitalID').value).value.Rows[0];
        if (window.opener && window.opener.setBed) window.opener.setBed(pid, adm, tr.cells[0].innerText.trim(), p);
        window.close();
    }
</script>
</body>
</html>
