<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_ModifyDialog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检查报告修改</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript" src="Exam_Report.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <script type="text/javascript">var reportPage = Web.Exam.Exam_Report_ModifyDialog;</script>
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table>
    <tr><td>病人ID</td><td><asp:TextBox ID="txt_PatientID" runat="server" onchange="patientChanged()" /></td>
        <td>就诊号</td><td><asp:TextBox ID="txt_VisitNo" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="act_VisitNo" runat="server" TargetControlID="txt_VisitNo" /></td>
        <td>检查号</td><td><asp:TextBox ID="txt_ExamNo" runat="server" /></td></tr>
    <tr><td>姓名</td><td><asp:TextBox ID="txt_PatientName" runat="server" /></td>
        <td>性别</td><td><asp:DropDownList ID="ddl_Sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem><asp:ListItem>未知</asp:ListItem></asp:DropDownList></td>
        <td>出生日期</td><td><asp:TextBox ID="txt_Birthday" runat="server" /></td></tr>
    <tr><td>费别</td><td><asp:DropDownList ID="ddl_FeeType" runat="server" /></td>
        <td>床号</td><td><asp:TextBox ID="txt_BedNo" runat="server" /></td>
        <td>申请日期</td><td><asp:TextBox ID="txt_ReqDate" runat="server" /></td></tr>
    <tr><td>检查类别</td><td><asp:DropDownList ID="ddl_ExamClass" runat="server" onchange="examClassChanged()" /></td>
        <td>子类别</td><td><asp:DropDownList ID="ddl_ExamSubClass" runat="server" /></td>
        <td>检查设备</td><td><asp:DropDownList ID="ddl_ExamDevice" runat="server" /></td></tr>
    <tr><td>执行科室</td><td><asp:TextBox ID="txt_PerformDept" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="acName_Dept" runat="server" TargetControlID="txt_PerformDept" /></td>
        <td>申请科室</td><td><asp:TextBox ID="txt_ReqDept" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="acName_ReqDept" runat="server" TargetControlID="txt_ReqDept" /></td>
        <td>申请医生</td><td><asp:DropDownList ID="ddl_ReqDoctor" runat="server" /></td></tr>
    <tr><td>检查时间</td><td><asp:TextBox ID="txt_ExamDate" runat="server" /></td>
        <td>报告时间</td><td><asp:TextBox ID="txt_ReportDate" runat="server" /></td>
        <td><asp:CheckBox ID="cb_Masculine" runat="server" Text="阳性" /></td><td><asp:CheckBox ID="cb_Charge" runat="server" Text="已计费" /></td></tr>
    <tr><td>费用</td><td><asp:TextBox ID="txt_Cost" runat="server" /></td><td>应收费用</td><td><asp:TextBox ID="txt_Fee" runat="server" /></td>
        <td>检查项目</td><td><asp:TextBox ID="txt_ExamPriceCode" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="acName" runat="server" TargetControlID="txt_ExamPriceCode" />
            <input type="button" value="添加" onclick="addItem()" /></td></tr>
    <tr><td>技师</td><td><asp:DropDownList ID="ddl_Technician1" runat="server" /></td><td>技师2</td><td><asp:DropDownList ID="ddl_Technician2" runat="server" /></td>
        <td>报告医生</td><td><asp:DropDownList ID="ddl_Reporter1" runat="server" /> 审核 <asp:DropDownList ID="ddl_Reporter2" runat="server" /></td></tr>
    </table>
    <table id="tblItem" border="1"><tr><th>序号</th><th style="display:none">代码</th><th>检查项目</th><th>费用</th><th>应收费用</th><th></th></tr><%= strTempRow %></table>
    <table id="tblBill" border="1"><tr><th>项目序号</th><th>费用序号</th><th>类别</th><th>代码</th><th>名称</th><th>规格</th><th>单位</th><th>费用</th><th>应收费用</th><th style="display:none"></th><th>执行科室</th><th>数量</th></tr><%= strBillRow %></table>
    检查参数<br /><asp:TextBox ID="txt_ExamParameter" runat="server" TextMode="MultiLine" Rows="2" Columns="90" /><br />
    检查所见<br /><asp:TextBox ID="txt_ExamDescription" runat="server" TextMode="MultiLine" Rows="6" Columns="90" /><br />
    检查印象<br /><asp:TextBox ID="txt_ExamImpression" runat="server" TextMode="MultiLine" Rows="3" Columns="90" /><br />
    建议<br /><asp:TextBox ID="txt_ExamAdvice" runat="server" TextMode="MultiLine" Rows="2" Columns="90" /><br />
    报告<br /><asp:TextBox ID="txt_ExamReport" runat="server" TextMode="MultiLine" Rows="3" Columns="90" /><br />
    备注<br /><asp:TextBox ID="txt_Memo" runat="server" Columns="90" /><br />
    <input type="button" value="临床资料" onclick="applyInfo()" />
    <span id="spanSave"><input type="button" value="保存" onclick="saveReport()" /></span> <input type="button" value="关闭" onclick="window.close()" />
    <script type="text/javascript">if ($id('hid_Temp').value == '医生模式') $id('spanSave').style.display = 'none';</script>
    <asp:HiddenField ID="hid_HospitalID" runat="server" /><asp:HiddenField ID="hid_AdmissionID" runat="server" /><asp:HiddenField ID="hid_ExamPriceCode" runat="server" />
    <asp:HiddenField ID="hid_PerformDept" runat="server" /><asp:HiddenField ID="hid_ReqDeptID" runat="server" /><asp:HiddenField ID="hid_ApplyInfo" runat="server" />
    <asp:HiddenField ID="hid_PatDetail" runat="server" /><asp:HiddenField ID="hid_Flag" runat="server" /><asp:HiddenField ID="hid_PhoneticCode" runat="server" />
    <asp:HiddenField ID="hid_WangCode" runat="server" /><asp:HiddenField ID="hid_WorkerName" runat="server" /><asp:HiddenField ID="hid_WorkerID" runat="server" />
    <asp:HiddenField ID="hid_Temp" runat="server" /><asp:HiddenField ID="hid_Cost" runat="server" /><asp:HiddenField ID="hid_Fee" runat="server" />
</form>
</body>
</html>
