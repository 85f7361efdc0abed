<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Apply_Manage_Confirm" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查申请确认</title>
    <script type="text/javascript" src="Exam.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="姓名" /></td><td><asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label2" runat="server" Text="性别" /></td><td><asp:TextBox ID="txtSex" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label3" runat="server" Text="出生日期" /></td><td><asp:TextBox ID="txtDateOfBirth" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="申请日期" /></td><td><asp:TextBox ID="txtReqDate" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label5" runat="server" Text="申请科室" /></td><td><asp:TextBox ID="txtReqDept" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label6" runat="server" Text="申请医生" /></td><td><asp:TextBox ID="txtReqDoctor" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label7" runat="server" Text="执行科室" /></td><td><asp:TextBox ID="txtPerformDept" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label8" runat="server" Text="病人ID" /></td><td><asp:TextBox ID="txtPatientID" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label10" runat="server" Text="检查类别" /></td><td><asp:TextBox ID="txtExamClass" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label11" runat="server" Text="检查子类别" /></td><td><asp:TextBox ID="txtExamSubClass" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label12" runat="server" Text="检查项目" /></td><td><asp:TextBox ID="txtExamPriceCode" runat="server" /></td>
            <td><asp:Label ID="Label13" runat="server" Text="检查日期" /></td><td><asp:TextBox ID="txtExamDate" runat="server" /></td></tr>
        <tr><td>技师一</td><td><asp:TextBox ID="txtTechnician1" runat="server" /></td>
            <td>技师二</td><td><asp:TextBox ID="txtTechnician2" runat="server" /></td>
            <td><asp:Label ID="Label15" runat="server" Text="备注" /></td><td><asp:TextBox ID="txtMemo" runat="server" /></td></tr>
    </table>
    <ajaxToolkit:AutoCompleteExtender ID="acName_Worker" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetWorker" OnClientItemSelected="fillHidden('hidWorkerID1')" TargetControlID="txtTechnician1" />
    <ajaxToolkit:AutoCompleteExtender ID="acName_Worker2" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetWorker" OnClientItemSelected="fillHidden('hidWorkerID2')" TargetControlID="txtTechnician2" />
    <asp:Button ID="btnCofirm" runat="server" Text="确认" OnClick="btnCofirm_Click" OnClientClick="return beforeConfirm();" />
    <input type="button" value="关闭" onclick="window.close()" />
    <asp:Label ID="lblMsg" runat="server" ForeColor="Red" />
    <asp:HiddenField ID="hidWorkerID1" runat="server" />
    <asp:HiddenField ID="hidWorkerID2" runat="server" />
    <asp:HiddenField ID="hidSendHospital" runat="server" />
    <asp:HiddenField ID="hidHospitalID" runat="server" />
    <asp:HiddenField ID="hidBillFlag" runat="server" />
    <asp:HiddenField ID="hidAdmissionID" runat="server" />
    <asp:HiddenField ID="hidRecipeNo" runat="server" />
    <asp:HiddenField ID="hidVisitNo" runat="server" />
    <asp:HiddenField ID="hidFeeType" runat="server" />
    <asp:HiddenField ID="hidFee" runat="server" />
    <asp:HiddenField ID="hidsParameter" runat="server" />
    <asp:HiddenField ID="hidFeeFlag" runat="server" />
    <asp:HiddenField ID="hidOrderNo" runat="server" />
    <asp:HiddenField ID="h_FCSURL" runat="server" />
</form>
<script type="text/javascript">
    // Before confirming: the class's billing mode and the PACS hospital, and the prepay check of fee types that need it.
    var P = Web.Exam.Exam_Apply_Manage_Confirm, hosp = $id('hidHospitalID').value;
    function beforeConfirm() {
        var cls = $id('txtExamClass').value;
        $id('hidBillFlag').value = P.AjaxBillFlag(cls, hosp).value;
        $id('hidSendHospital').value = P.AjaxSendHospital(hosp).value;
        if (<%= UsePrepayParm %> == 1 && !P.CheckPrePay($id('txtPatientID').value, $id('hidAdmissionID').value, hosp, cls, $id('hidFee').value, $id('hidFeeType').value).value) {
            alert('预交金余额不足！'); return false;
        }
        return true;
    }
    // Asks the fee collection service (FCS_URL) to bill the patient's or the visit's fees.
    function LoseFee(id) { if ($id('h_FCSURL').value != '') { var x = new XMLHttpRequest(); x.open('POST', $id('h_FCSURL').value, false); x.send('id=' + encodeURIComponent(id)); } }
</script>
</body>
</html>
