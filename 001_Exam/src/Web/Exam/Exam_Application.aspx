<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" Inherits="Web.Exam.Exam_Application" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查申请</title>
    <script type="text/javascript" src="Exam.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h3>检查申请 <asp:Label ID="Label1" runat="server" Text="申请号" /> <asp:TextBox ID="txtExamNo" runat="server" ReadOnly="true" Width="170" /></h3>
    <table>
        <tr><td>病人ID</td><td><asp:TextBox ID="txtPatientID" runat="server" onchange="patientChanged()" /></td>
            <td>就诊号</td><td><asp:TextBox ID="txtVisitNo" runat="server" /></td>
            <td>卡号</td><td><asp:TextBox ID="txtCardNo" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label28" runat="server" Text="姓名" /></td><td><asp:TextBox ID="txtName" runat="server" /></td>
            <td><asp:Label ID="Label29" runat="server" Text="性别" /></td><td><asp:DropDownList ID="ddl_Sex" runat="server">
                <asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem><asp:ListItem Value="未知">未知</asp:ListItem></asp:DropDownList></td>
            <td>出生日期</td><td><asp:TextBox ID="txtBirthday" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label31" runat="server" Text="费别" /></td><td><asp:DropDownList ID="ddlFeeType" runat="server" onchange="feeTypeChanged()" /></td>
            <td>床号</td><td><asp:TextBox ID="txtBedNo" runat="server" Width="60" /><input id="btnBedSel" runat="server" type="button" value="选床" onclick="selBed()" /></td>
            <td>病人来源</td><td><asp:DropDownList ID="ddlPatientSource" runat="server">
                <asp:ListItem Value="1">门诊</asp:ListItem><asp:ListItem Value="2">住院</asp:ListItem><asp:ListItem Value="4">体检</asp:ListItem><asp:ListItem Value="6">外院</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td><asp:Label ID="Label33" runat="server" Text="检查类别" /></td><td><asp:DropDownList ID="ddlExamClass" runat="server" onchange="classChanged()" /></td>
            <td><asp:Label ID="Label32" runat="server" Text="检查子类别" /></td><td><asp:DropDownList ID="ddlExamSubClass" runat="server" onchange="subClassChanged()" /></td>
            <td>执行科室</td><td><asp:DropDownList ID="ddlPerformDept" runat="server" /><asp:TextBox ID="txtPerformDept" runat="server" style="display:none" /></td></tr>
        <tr><td>申请科室</td><td><asp:TextBox ID="txtReqDept" runat="server" /><input id="btnReqDept" runat="server" type="button" value="医生" onclick="loadDoctors()" /></td>
            <td>申请医生</td><td><asp:DropDownList ID="ddlReqDoctor" runat="server" /></td>
            <td>申请日期</td><td><asp:TextBox ID="txtReqDate" runat="server" /></td></tr>
        <tr><td>申请院区</td><td><asp:DropDownList ID="ddlHospital" runat="server" /></td>
            <td>使用仪器</td><td><asp:DropDownList ID="ddlExamDevice" runat="server" /></td>
            <td>加急</td><td><asp:CheckBox ID="chkPriorityFlag" runat="server" /></td></tr>
        <tr><td id="tdOrganizationName1" runat="server">送检单位</td><td id="tdOrganizationName2" runat="server"><asp:TextBox ID="txtOrganizationName" runat="server" /></td>
            <td colspan="4"><a href="javascript:openPatInfo()">病人详细信息</a></td></tr>
    </table>
    <table>
        <tr><td>临床症状</td><td><asp:TextBox ID="txtClinicSYMP" runat="server" Width="500" /></td></tr>
        <tr><td>体征</td><td><asp:TextBox ID="txtPHYSSIGN" runat="server" Width="500" /></td></tr>
        <tr><td>相关化验结果</td><td><asp:TextBox ID="txtRELEVANTLis" runat="server" Width="500" /></td></tr>
        <tr><td>诊断</td><td><asp:TextBox ID="txt_Diagnose" runat="server" Width="500" onchange="document.getElementById('hid_DiagCode').value = this.value" /></td></tr>
        <tr><td>其他诊断</td><td><asp:TextBox ID="txtRELEVANTDiag" runat="server" Width="500" /></td></tr>
        <tr><td>病史</td><td><asp:TextBox ID="txtClinicReport" runat="server" Width="500" /></td></tr>
        <tr><td>申请备注</td><td><asp:TextBox ID="txtReqMemo" runat="server" Width="500" /></td></tr>
    </table>
    <ajaxToolkit:AutoCompleteExtender ID="act_VisitNo" runat="server" TargetControlID="txtVisitNo" />
    <ajaxToolkit:AutoCompleteExtender ID="acName_Dept" runat="server" TargetControlID="txtPerformDept" />
    <ajaxToolkit:AutoCompleteExtender ID="acName_ReqDept" runat="server" ServicePath="AutoComplete.asmx" ServiceMethod="GetDept" OnClientItemSelected="fillHidden('hidReqDeptID')" TargetControlID="txtReqDept" />
    <ajaxToolkit:AutoCompleteExtender ID="acName" runat="server" TargetControlID="txtExamPriceCode" />
    <ajaxToolkit:AutoCompleteExtender ID="act_Diagnose" runat="server" TargetControlID="txt_Diagnose" />
    <p><asp:Label ID="Label25" runat="server" Text="检查项目代码" /> <asp:TextBox ID="txtExamPriceCode" runat="server" Width="100" />
        <input type="button" value="添加项目" onclick="addItem()" />
        <input type="button" value="模板" onclick="openDialog('Exam_Templet_List.aspx?Type=2&ExamClass=' + encodeURIComponent($id('hidExamClass').value))" /></p>
    <table id="tblItem" border="1">
        <thead><tr><th>检查项目</th><th>费用</th><th>应收费用</th><th>删除</th></tr></thead>
        <tbody id="itemRows"><%= ItemInfo %></tbody>
    </table>
    <table id="tblBill" border="1">
        <thead><tr><th>收费项目</th><th>规格</th><th>单位</th><th>费用</th><th>应收费用</th><th>执行科室</th><th>数量</th><th>单价</th></tr></thead>
        <tbody id="billRows"><%= BillItemInfo %></tbody>
    </table>
    <p>合计费用 <asp:TextBox ID="txtAllCost" runat="server" Width="80" Text="0.00" /> 应收费用 <asp:TextBox ID="txtAllFee" runat="server" Width="80" Text="0.00" /></p>
    <p><asp:LinkButton ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" OnClientClick="return beforeSave();" />
        <asp:LinkButton ID="btnReSet" runat="server" Text="重置" OnClientClick="clearItems(); return false;" /></p>
    <asp:HiddenField ID="hid_DiagCode" runat="server" />
    <asp:HiddenField ID="hidExamPriceCode" runat="server" />
    <asp:HiddenField ID="hidDeptID" runat="server" />
    <asp:HiddenField ID="hidReqDeptID" runat="server" />
    <asp:HiddenField ID="hidFlag" runat="server" />
    <asp:HiddenField ID="hidExamItem" runat="server" />
    <asp:HiddenField ID="hidExamBillItem" runat="server" />
    <asp:HiddenField ID="hidData" runat="server" />
    <asp:HiddenField ID="hidExamItemFirst" runat="server" />
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_AdmissionID" runat="server" />
    <asp:HiddenField ID="hid_Temp" runat="server" />
    <asp:HiddenField ID="hidInterfaceData" runat="server" />
    <asp:HiddenField ID="hidExamPartInfo" runat="server" />
    <asp:HiddenField ID="hid_PhoneticCode" runat="server" />
    <asp:HiddenField ID="hid_WangCode" runat="server" />
    <asp:HiddenField ID="hidReCost" runat="server" />
    <asp:HiddenField ID="hidReFee" runat="server" />
    <asp:HiddenField ID="hidExamSubClass" runat="server" />
    <asp:HiddenField ID="hidsParameter" runat="server" />
    <asp:HiddenField ID="hidApplySaveFlag" runat="server" />
    <asp:HiddenField ID="hidMode" runat="server" />
    <asp:HiddenField ID="hidTemplet" runat="server" />
    <asp:HiddenField ID="hid_SesID" runat="server" />
    <asp:HiddenField ID="hidReqDoctor" runat="server" />
    <asp:HiddenField ID="hidExamClass" runat="server" />
    <asp:HiddenField ID="hidDiagnoseConfig" runat="server" />
    <asp:HiddenField ID="hidClinicReportConfig" runat="server" />
    <asp:HiddenField ID="hidPrePayFlag" runat="server" />
</form>
<script type="text/javascript">
    // The request's items and their fee items, kept here and handed to the server packed as the save expects:
    // hidExamItem "no,code,name,cost,fee|", hidExamBillItem "no,feeNo,class,code,name,spec,unit,cost,fee,deptID,deptName,amount|".
    var P = Web.Exam.Exam_Application, hosp = $id('hid_HospitalID').value, items = [], bills = [];
    function num(s) { var n = parseFloat(s); return isNaN(n) ? 0 : n; }
    function money(n) { return (Math.round(n * 100) / 100).toFixed(2); }
    function ratio() {
        var r = P.GetPriceDetail($id('ddlFeeType').value, hosp).value.split(',');
        return r.length == 2 && num(r[1]) != 0 ? num(r[0]) / num(r[1]) : 1;
    }
    function rowCells(tr) { var c = []; for (var i = 0; i < tr.cells.length; i++) c.push(tr.cells[i].innerText.trim()); return c; }
    function load() {
        var rows = $id('itemRows').rows, b = $id('billRows').rows, i;
        for (i = 0; i < rows.length; i++) { var c = rowCells(rows[i]); items.push({ no: c[0], code: c[1], name: c[2], cost: c[3], fee: c[4] }); }
        for (i = 0; i < b.length; i++) bills.push(rowCells(b[i]).slice(0, 12));
        var cls = $id('ddlExamClass'); if ($id('hidExamClass').value == '' && cls.value != '') $id('hidExamClass').value = cls.value;
        if ($id('hidExamClass').value != '') fillSubClasses($id('hidExamSubClass').value);
        '<%= CpathItemInfo %>'.split('|').forEach(function (s) { if (s != '') { $id('txtExamPriceCode').value = s.split(',')[0]; addItem(); } });
        render();
    }
    function render() {
        var h = '', bh = '', packed = '', bpacked = '', cost = 0, fee = 0, names = [];
        items.forEach(function (it) {
            h += '<tr><td style="display:none">' + it.no + '</td><td style="display:none">' + it.code + '</td><td>' + it.name
                + '</td><td><a href="#" onclick="FeeSel(1); return false;">' + it.cost + '</a></td><td>' + it.fee
                + '</td><td><img src="../Image/Gridbutton/delete.gif" alt="删除" style="cursor:pointer" onclick="deleteRow()" /></td></tr>';
            packed += [it.no, it.code, it.name, it.cost, it.fee].join(',') + '|';
            cost += num(it.cost); fee += num(it.fee); names.push(it.name);
        });
        bills.forEach(function (b) {
            bh += '<tr><td>' + b[4] + '</td><td>' + b[5] + '</td><td>' + b[6] + '</td><td>' + b[7] + '</td><td>' + b[8] + '</td><td>' + b[10]
                + '</td><td>' + b[11] + '</td><td>' + money(num(b[7]) / (num(b[11]) || 1)) + '</td></tr>';
            bpacked += b.join(',') + '|';
        });
        $id('itemRows').innerHTML = h; $id('billRows').innerHTML = bh;
        $id('hidExamItem').value = packed; $id('hidExamBillItem').value = bpacked; $id('hidExamItemFirst').value = names.join('+');
        $id('txtAllCost').value = money(cost); $id('txtAllFee').value = money(fee);
    }
    function fillSubClasses(selected) {
        var sel = $id('ddlExamSubClass'), rows = P.Bind_GBExam_SubClass($id('hidExamClass').value, hosp).value.Rows;
        sel.options.length = 0; sel.options.add(new Option('请选择', ''));
        rows.forEach(function (r) { var o = new Option(r.ExamSubClass, r.ExamSubClass); o.selected = r.ExamSubClass == selected; sel.options.add(o); });
    }
    function classChanged() {
        var o = $id('ddlExamClass').options[$id('ddlExamClass').selectedIndex], cls = o.value, depts = (o.getAttribute('DeptCode') || '').split(',');
        $id('hidExamClass').value = cls; $id('hidExamSubClass').value = '';
        if (depts[0] != '') $id('ddlPerformDept').value = depts[0];
        fillSubClasses('');
        $id('hidsParameter').value = P.AjaxBillFlag(cls, hosp).value;
        $id('hidApplySaveFlag').value = P.AjaxApplySaveFlag(cls, '', hosp).value;
        clearItems();
    }
    function subClassChanged() { $id('hidExamSubClass').value = $id('ddlExamSubClass').value; }
    function addItem() {
        if ($id('hidExamClass').value == '') { alert('请选择检查类别！'); return; }
        var code = $id('txtExamPriceCode').value.trim(), rows = P.Get_PriceInfo(code, hosp).value.Rows, r = ratio(), no = 1, dept = $id('ddlPerformDept');
        if (rows.length == 0) { alert('没有该检查项目的价格！'); return; }
        items.forEach(function (it) { if (num(it.no) >= no) no = num(it.no) + 1; });
        var it = { no: no, code: code, name: rows[0].ClinicName, cost: 0, fee: 0 };
        rows.forEach(function (p, i) {
            bills.push([no, i + 1, p.PriceClass, p.PriceCode, p.PriceName, p.PriceSpec, p.Unit, money(p.Cost), money(p.Cost * r), dept.value,
                dept.selectedIndex >= 0 ? dept.options[dept.selectedIndex].text : '', p.Amount]);
            it.cost += p.Cost; it.fee += p.Cost * r;
        });
        it.cost = money(it.cost); it.fee = money(it.fee); items.push(it);
        $id('txtExamPriceCode').value = ''; render();
    }
    // A request template chosen in the template list: its class and its items at today's prices.
    function useTemplet(name, cls) {
        $id('ddlExamClass').value = cls; classChanged();
        P.GetTempInfo(name, cls, hosp).value.Rows.forEach(function (r) { $id('txtExamPriceCode').value = r.ExamPriceCode; addItem(); });
        $id('hidTemplet').value = name;
    }
    function eventRow() { var e = window.event; return (e.target || e.srcElement).closest('tr'); }
    function deleteRow() {
        var no = rowCells(eventRow())[0];
        items = items.filter(function (it) { return String(it.no) != no; }); bills = bills.filter(function (b) { return String(b[0]) != no; });
        render();
    }
    function clearItems() { items = []; bills = []; render(); }
    function feeTypeChanged() {
        var r = ratio();
        bills.forEach(function (b) { b[8] = money(num(b[7]) * r); });
        items.forEach(function (it) { it.fee = money(bills.filter(function (b) { return String(b[0]) == String(it.no); }).reduce(function (s, b) { return s + num(b[8]); }, 0)); });
        render();
    }
    // The fee dialog of an item (saved requests: Flag=2 reads them back); it hands the item's fee rows back to setFeeRows.
    function FeeSel(flag) {
        var no = rowCells(eventRow())[0], dept = $id('ddlPerformDept'), doc = $id('ddlReqDoctor');
        var info = bills.filter(function (b) { return String(b[0]) == no; }).map(function (b) { return b.join(','); }).join('|');
        openDialog('Exam_Apply_Fee.aspx?Flag=' + flag + '&ExamNo=' + encodeURIComponent($id('txtExamNo').value) + '&ExamItemNo=' + no + '&HospitalID=' + hosp
            + '&Info=' + encodeURIComponent(info) + '&DeptID=' + encodeURIComponent(dept.value) + '&PerformDeptName=' + encodeURIComponent(dept.selectedIndex >= 0 ? dept.options[dept.selectedIndex].text : '')
            + '&ReqDeptName=' + encodeURIComponent($id('txtReqDept').value) + '&ReqDoctorName=' + encodeURIComponent(doc.selectedIndex >= 0 ? doc.options[doc.selectedIndex].text : ''));
    }
    function setFeeRows(no, info) {
        bills = bills.filter(function (b) { return String(b[0]) != String(no); });
        info.split('|').forEach(function (s) { if (s != '') bills.push(s.split(',')); });
        items.forEach(function (it) {
            if (String(it.no) != String(no)) return;
            var mine = bills.filter(function (b) { return String(b[0]) == String(no); });
            it.cost = money(mine.reduce(function (s, b) { return s + num(b[7]); }, 0)); it.fee = money(mine.reduce(function (s, b) { return s + num(b[8]); }, 0));
        });
        render();
    }
    function openPatInfo() { openDialog('Exam_ExamLisPatInfo.aspx?PatInfo=' + encodeURIComponent($id('hidData').value)); }
    function setPatInfo(data) { $id('hidData').value = data; }
    function selBed() { openDialog('Main_PatInHos.aspx?Mode=ExamDept&BedNo=' + encodeURIComponent($id('txtBedNo').value)); }
    function setBed(patientID, admissionID, bedNo, p) {
        $id('txtPatientID').value = patientID; $id('hid_AdmissionID').value = admissionID; $id('txtBedNo').value = bedNo;
        $id('ddlPatientSource').value = '2'; $id('txtVisitNo').value = '';
        if (p) { $id('txtName').value = p.name; $id('ddl_Sex').value = p.sex; $id('txtBirthday').value = p.birthday; $id('ddlFeeType').value = p.feetype; $id('txt_Diagnose').value = p.DiagnsisDesc; }
    }
    function patientChanged() {
        var rows = P.GetPatDetailInfo($id('txtPatientID').value, hosp).value.Rows;
        if (rows.length == 0) return;
        $id('txtName').value = rows[0].Name; $id('ddl_Sex').value = rows[0].Sex; $id('txtBirthday').value = rows[0].Birthday; $id('ddlFeeType').value = rows[0].FeeType;
        var adm = P.GetAdmissionInfoInfo($id('txtPatientID').value, hosp).value.Rows;
        if (adm.length > 0) setBed($id('txtPatientID').value, adm[0].AdmissionID, adm[0].RoomBedNo);
        else { $id('ddlPatientSource').value = '1'; if ($id('txtVisitNo').value == '') $id('txtVisitNo').value = '+'; }
    }
    function loadDoctors() {
        var sel = $id('ddlReqDoctor'), rows = P.GetReqDoctor($id('hidReqDeptID').value || $id('txtReqDept').value, hosp).value.Rows;
        sel.options.length = 0; sel.options.add(new Option('请选择', ''));
        rows.forEach(function (r) { sel.options.add(new Option(r.Name, r.WorkerID)); });
        if ($id('hidReqDeptID').value == '') $id('hidReqDeptID').value = $id('txtReqDept').value;
    }
    // The record for the PACS when the class's requests go there: diagnosis, and the PACS's ids of hospital, department, doctor, modality.
    function interfaceData() {
        var f = $id('hidApplySaveFlag').value;
        if (f != '1' && f != '3') return '';
        return [$id('hid_DiagCode').value, $id('txt_Diagnose').value, P.AjaxSendDept($id('hidReqDeptID').value, hosp).value,
            P.AjaxSendDoc($id('hidReqDoctor').value, hosp).value, P.AjaxSendHospital(hosp).value, P.InterfaceExamClass($id('hidExamClass').value, hosp).value].join('|');
    }
    function beforeSave() {
        if ($id('hidExamClass').value == '') { alert('请选择检查类别！'); return false; }
        if (items.length == 0) { alert('请添加检查项目！'); return false; }
        $id('hidReqDoctor').value = $id('ddlReqDoctor').value;
        $id('hidExamSubClass').value = $id('ddlExamSubClass').value || $id('hidExamSubClass').value;
        $id('hidInterfaceData').value = interfaceData();
        return true;
    }
    function closeWindow() { window.close(); }
    load();
</script>
</body>
</html>
