// Client script of the report screens (Exam_Report_Record, ModifyDialog): items and fees of a walk-in patient, the
// clinical details dialog, saving the report as one JSON object (Exam_Report.ApplySave / NotApplySave) and printing.
// The page sets reportPage to its AjaxPro proxy class.
var reportItems = [], reportBills = [];
function v(id) { var e = $id(id); return e ? e.value : ''; }
function rows(res) { return res && res.value && res.value.Rows ? res.value.Rows : []; }
function fillSelect(id, list, field, blank) {
    var s = $id(id); s.options.length = 0;
    if (blank) s.options.add(new Option('请选择', ''));
    for (var i = 0; i < list.length; i++) s.options.add(new Option(list[i][field], list[i][field]));
}
function examClassChanged() {
    var hosp = v('hid_HospitalID'), cls = v('ddl_ExamClass');
    fillSelect('ddl_ExamSubClass', rows(reportPage.Get_GBExam_SubClass(cls, hosp)), 'ExamSubClass', true);
    fillSelect('ddl_ExamDevice', rows(reportPage.GetGBExamLisInstrument ? reportPage.GetGBExamLisInstrument(cls, hosp) : null), 'InstrumentName', false);
}
function patientChanged() {
    var r = rows(reportPage.GetPatientMasterInfo(v('txt_PatientID'), v('hid_HospitalID')));
    if (r.length == 0) return;
    $id('txt_PatientName').value = r[0].name; $id('ddl_Sex').value = r[0].sex; $id('txt_Birthday').value = r[0].birthday; $id('ddl_FeeType').value = r[0].feetype;
}
function addItem() {
    var code = v('txt_ExamPriceCode'), prices = rows(reportPage.Get_PriceInfo(code, v('hid_HospitalID')));
    if (prices.length == 0) { alert('没有该检查项目的价格！'); return; }
    var no = reportItems.length + 1, cost = 0;
    for (var i = 0; i < prices.length; i++) {
        var p = prices[i];
        reportBills.push([no, i + 1, p.PriceClass, p.PriceCode, p.PriceName, p.PriceSpec, p.Unit, p.Cost, p.Cost, v('hid_PerformDept'), p.Amount]);
        cost += parseFloat(p.Cost);
    }
    reportItems.push([no, code, prices[0].ClinicName || code, cost, cost]);
    var t = $id('tblItem'), tr = t.insertRow(-1);
    tr.innerHTML = '<td>' + no + '</td><td>' + (prices[0].ClinicName || code) + '</td><td>' + cost + '</td><td>' + cost + '</td>';
    var all = 0; for (var j = 0; j < reportItems.length; j++) all += reportItems[j][3];
    $id('txt_Cost').value = all; $id('txt_Fee').value = all;
    $id('txt_ExamPriceCode').value = '';
}
function applyInfo() {
    openDialog('Exam_apply.aspx?ApplyInfo=' + encodeURIComponent(v('hid_ApplyInfo')) + '&Flag=' + v('hid_Flag'), function (ret) { if (ret) $id('hid_ApplyInfo').value = ret; });
}
function reportData() {
    var d = {}, f = ['ExamNo', 'PatientID', 'VisitNo', 'PatientName:Name', 'Sex', 'Birthday:DateOfBirth', 'FeeType', 'ExamClass', 'ExamSubClass', 'ReqDate', 'ExamDevice',
        'ExamDate', 'ReportDate', 'Technician1', 'Technician2', 'Reporter1', 'Reporter2', 'Cost', 'Fee', 'BedNo', 'ExamParameter', 'ExamImpression', 'ExamDescription',
        'ExamAdvice', 'ExamReport', 'Memo'];
    for (var i = 0; i < f.length; i++) {
        var n = f[i].split(':'), e = $id('txt_' + n[0]) || $id('ddl_' + n[0]);
        d[n[1] || n[0]] = e ? e.value : '';
    }
    d.HospitalID = v('hid_HospitalID'); d.WorkerID = v('hid_WorkerID'); d.PerformDept = v('hid_PerformDept');
    d.ReqDept = v('hid_ReqDeptID') || v('txt_ReqDept'); d.ReqDoctor = v('ddl_ReqDoctor'); d.AdmissionID = v('hid_AdmissionID'); d.ApplyInfo = v('hid_ApplyInfo');
    d.AbnormalFlag = $id('cb_Masculine').checked ? '1' : '0'; d.BillFlag = $id('cb_Charge').checked ? '1' : '0';
    d.Items = reportItems; d.BillItems = reportBills;
    return d;
}
function saveReport() {
    if (v('txt_ExamImpression') == '') { alert('请填写检查印象！'); return; }
    var apply = v('hid_Flag') == 'Apply', data = JSON.stringify(reportData());
    var res = apply ? reportPage.ApplySave(data) : reportPage.NotApplySave(data);
    if (res.error) { alert(res.error); return; }
    if (!res.value) { alert(apply ? '保存失败：该报告已签发！' : '保存失败：请添加检查项目！'); return; }
    alert('保存成功！'); window.returnValue = '1'; $id('hid_Flag').value = 'Apply';
}
function printReport() {
    var res = reportPage.GetReportStatus(v('txt_ExamNo'), v('hid_HospitalID'));
    if (!res.value) { alert('报告未签发，不能打印！'); return; }
    openDialog('Exam_Report_Print.aspx?ExamNo=' + encodeURIComponent(v('txt_ExamNo')) + '&HospitalID=' + encodeURIComponent(v('hid_HospitalID')));
}
