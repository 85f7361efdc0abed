<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_AffirmDialog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检查报告签发</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        function affirm() {
            var res = Web.Exam.Exam_Report_AffirmDialog.Affirm($id('txt_ExamNo').value, $id('hid_HospitalID').value);
            if (res.error) { alert(res.error); return; }
            alert(res.value ? '签发成功！' : '签发失败：该报告未写或已签发！');
            if (res.value) { window.returnValue = '1'; window.close(); }
        }
        function applyInfo() { openDialog('Exam_apply.aspx?Flag=Apply&ApplyInfo=' + encodeURIComponent($id('hid_ApplyInfo').value)); }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table>
    <tr><td>病人ID</td><td><asp:TextBox ID="txt_PatientID" runat="server" /></td><td>就诊号</td><td><asp:TextBox ID="txt_VisitNo" runat="server" /></td>
        <td>检查号</td><td><asp:TextBox ID="txt_ExamNo" runat="server" /></td></tr>
    <tr><td>姓名</td><td><asp:TextBox ID="txt_PatientName" runat="server" /></td>
        <td>性别</td><td><asp:DropDownList ID="ddl_Sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem><asp:ListItem>未知</asp:ListItem></asp:DropDownList></td>
        <td>出生日期</td><td><asp:TextBox ID="txt_Birthday" runat="server" /></td></tr>
    <tr><td>费别</td><td><asp:DropDownList ID="ddl_FeeType" runat="server" /></td><td>床号</td><td><asp:TextBox ID="txt_BedNo" runat="server" /></td>
        <td>申请日期</td><td><asp:TextBox ID="txt_ReqDate" runat="server" /></td></tr>
    <tr><td>检查类别</td><td><asp:DropDownList ID="ddl_ExamClass" runat="server" /></td><td>子类别</td><td><asp:DropDownList ID="ddl_ExamSubClass" runat="server" /></td>
        <td>检查设备</td><td><asp:DropDownList ID="ddl_ExamDevice" runat="server" /></td></tr>
    <tr><td>执行科室</td><td><asp:TextBox ID="txt_PerformDept" runat="server" /></td><td>申请科室</td><td><asp:TextBox ID="txt_ReqDept" runat="server" /></td>
        <td>申请医生</td><td><asp:DropDownList ID="ddl_ReqDoctor" runat="server" /></td></tr>
    <tr><td>检查时间</td><td><asp:TextBox ID="txt_ExamDate" runat="server" /></td><td>报告时间</td><td><asp:TextBox ID="txt_ReportDate" runat="server" /></td>
        <td><asp:CheckBox ID="cb_Masculine" runat="server" Text="阳性" /></td><td><asp:CheckBox ID="cb_Charge" runat="server" Text="已计费" /></td></tr>
    <tr><td>费用</td><td><asp:TextBox ID="txt_Cost" runat="server" /></td><td>应收费用</td><td><asp:TextBox ID="txt_Fee" runat="server" /></td></tr>
    <tr><td>技师</td><td><asp:TextBox ID="txt_Technician1" runat="server" /></td><td>技师2</td><td><asp:TextBox ID="txt_Technician2" runat="server" /></td>
        <td>报告医生</td><td><asp:TextBox ID="txt_Reporter1" runat="server" /> 审核 <asp:TextBox ID="txt_Reporter2" runat="server" /></td></tr>
    </table>
    <table border="1"><tr><th>序号</th><th style="display:none">代码</th><th>检查项目</th><th>费用</th><th>应收费用</th><th></th></tr><%= strTempRow %></table>
    检查参数<br /><asp:TextBox ID="txt_ExamParameter" runat="server" TextMode="MultiLine" Rows="2" Columns="90" /><br />
    检查所见<br /><asp:TextBox ID="txt_ExamDescription" runat="server" TextMode="MultiLine" Rows="6" Columns="90" /><br />
    检查印象<br /><asp:TextBox ID="txt_ExamImpression" runat="server" TextMode="MultiLine" Rows="3" Columns="90" /><br />
    建议<br /><asp:TextBox ID="txt_ExamAdvice" runat="server" TextMode="MultiLine" Rows="2" Columns="90" /><br />
    报告<br /><asp:TextBox ID="txt_ExamReport" runat="server" TextMode="MultiLine" Rows="3" Columns="90" /><br />
    备注<br /><asp:TextBox ID="txt_Memo" runat="server" Columns="90" /><br />
    <input type="button" value="临床资料" onclick="applyInfo()" /> <input type="button" value="签发" onclick="affirm()" /> <input type="button" value="关闭" onclick="window.close()" />
    <asp:HiddenField ID="hid_HospitalID" runat="server" /><asp:HiddenField ID="hid_AdmissionID" runat="server" /><asp:HiddenField ID="hid_ExamPriceCode" runat="server" />
    <asp:HiddenField ID="hid_PerformDept" runat="server" /><asp:HiddenField ID="hid_ReqDeptID" runat="server" /><asp:HiddenField ID="hid_ApplyInfo" runat="server" />
    <asp:HiddenField ID="hid_PatDetail" runat="server" /><asp:HiddenField ID="hid_Flag" runat="server" /><asp:HiddenField ID="hid_PhoneticCode" runat="server" />
    <asp:HiddenField ID="hid_WangCode" runat="server" /><asp:HiddenField ID="hid_WorkerName" runat="server" /><asp:HiddenField ID="hid_WorkerID" runat="server" />
    <asp:HiddenField ID="hid_Temp" runat="server" /><asp:HiddenField ID="hid_Cost" runat="server" /><asp:HiddenField ID="hid_Fee" runat="server" />
</form>
</body>
</html>
