<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_Schedule" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查报告列表</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        // The report of the clicked row: the data span of its first cell.
        function current() { var tr = window.event.target.closest('tr'); return tr.querySelector('span[data-no]').dataset; }
        function reload() { location.reload(); }
        function Modify() { openDialog('ModifyDialog.aspx?ExamNo=' + encodeURIComponent(current().no), reload); }
        function Affirm() { openDialog('Exam_Report_AffirmDialog.aspx?ExamNo=' + encodeURIComponent(current().no), reload); }
        function Print() { openDialog('Exam_Report_Print.aspx?ExamNo=' + encodeURIComponent(current().no) + '&HospitalID=' + encodeURIComponent($id('hid_HospitalID').value)); }
        function Delete() {
            var r = current(), page = Web.Exam.Exam_Report_Schedule, hosp = $id('hid_HospitalID').value;
            if (!confirm('确定删除该报告吗？')) return;
            var res = page.DeleteReport(r.no, r.pid, r.adm, r.bill, page.AjaxApplySaveFlag(r.cls, r.sub, hosp).value, page.AjaxReportSaveFlag(r.cls, r.sub, hosp).value,
                hosp, page.AjaxSendHospital(hosp).value, $id('hid_WorkerID').value);
            if (res.error) { alert(res.error); return; }
            alert(res.value ? '删除成功！' : '该报告已签发，不能删除！');
            reload();
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" OnRowDataBound="gvInfo_RowDataBound"
        OnDataBound="gvInfo_DataBound" OnPageIndexChanging="gvInfo_PageIndexChanging" OnSorting="gvInfo_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="修改"><ItemTemplate><span onclick="Modify()" data-no='<%# Eval("检查号") %>' data-pid='<%# Eval("病人ID") %>' data-adm='<%# Eval("AdmissionID") %>'
                data-bill='<%# Eval("BillFlag") %>' data-cls='<%# Eval("检查类别") %>' data-sub='<%# Eval("检查子类别") %>'>修改</span></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="删除"><ItemTemplate>删除</ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="签发"><ItemTemplate>签发</ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="打印"><ItemTemplate>打印</ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="检查号" HeaderText="检查号" SortExpression="检查号" />
            <asp:BoundField DataField="病人ID" HeaderText="病人ID" />
            <asp:BoundField DataField="姓名" HeaderText="姓名" SortExpression="姓名" />
            <asp:BoundField DataField="性别" HeaderText="性别" />
            <asp:BoundField DataField="检查类别" HeaderText="检查类别" />
            <asp:BoundField DataField="检查子类别" HeaderText="子类别" />
            <asp:BoundField DataField="申请科室" HeaderText="申请科室" />
            <asp:BoundField DataField="报告日期" HeaderText="报告日期" SortExpression="报告日期" />
            <asp:BoundField DataField="报告医生" HeaderText="报告医生" />
            <asp:BoundField DataField="检查印象" HeaderText="检查印象" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hid_Condition" runat="server" /><asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_WorkerID" runat="server" /><asp:HiddenField ID="hid_Mode" runat="server" />
</form>
</body>
</html>
