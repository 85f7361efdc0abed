<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.ExamLab_ThreeParty_Confirm" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>三方接口确认</title>
    <script type="text/javascript">
        // Bills the confirmed request at the fee service (appSetting FCS_URL) for the patient (id-admission) or the visit.
        function LoseFee(id) { var url = document.getElementById('h_FCSURL').value; if (url != '') window.open(url + (url.indexOf('?') < 0 ? '?' : '&') + 'id=' + encodeURIComponent(id)); }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblMsg" runat="server" /><br />
    <asp:Button ID="Button1" runat="server" Text="确认" OnClick="Button1_Click" /> <input type="button" value="关闭" onclick="window.close()" />
    <asp:HiddenField ID="h_FCSURL" runat="server" />
</form>
</body>
</html>
