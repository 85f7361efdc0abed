<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Templet" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查申请模板</title>
    <script type="text/javascript" src="Exam.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    模板名称 <asp:TextBox ID="txtTempletName" runat="server" />
    检查类别 <asp:DropDownList ID="ddlExamClass" runat="server" onchange="classChanged()" />
    子类别 <asp:DropDownList ID="ddlExamPosition" runat="server" />
    执行科室 <asp:TextBox ID="txtPerformDept" runat="server" ReadOnly="true" /><ajaxToolkit:AutoCompleteExtender ID="acName_Dept" runat="server" TargetControlID="txtPerformDept" />
    申请科室 <asp:TextBox ID="txtReqDept" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="acName_ReqDept" runat="server" TargetControlID="txtReqDept" /><br />
    检查设备 <asp:DropDownList ID="ddlExamDevice" runat="server" />
    备注 <asp:TextBox ID="txtReqMemo" runat="server" Width="300" /><br />
    序号 <asp:TextBox ID="txtExamItemNo" runat="server" Width="30" />
    检查项目 <asp:TextBox ID="txtExamPriceCode" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="acName" runat="server" TargetControlID="txtExamPriceCode" />
    <input type="button" value="添加" onclick="addItem()" />
    <table border="1"><thead><tr><th>序号</th><th>代码</th><th>检查项目</th><th>费用</th><th>应收费用</th></tr></thead><tbody id="itemRows"></tbody></table>
    <table border="1"><thead><tr><th>序号</th><th>名称</th><th>规格</th><th>单位</th><th>数量</th><th>费用</th></tr></thead><tbody id="billRows"></tbody></table>
    <input type="button" value="保存" onclick="save()" /> <input type="button" value="清空项目" onclick="items = []; bills = []; render();" />
    <asp:HiddenField ID="hidExamPriceCode" runat="server" /><asp:HiddenField ID="hidDeptID" runat="server" /><asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hidReqDeptID" runat="server" /><asp:HiddenField ID="hidPhoneticCode" runat="server" /><asp:HiddenField ID="hidWangCode" runat="server" />
    <asp:HiddenField ID="hidTemplet_Apply" runat="server" /><asp:HiddenField ID="hidTemplet_Item" runat="server" /><asp:HiddenField ID="hidTemplet_Bill_Item" runat="server" />
    <asp:HiddenField ID="hidFlag" runat="server" Value="1" /><asp:HiddenField ID="hidExamPartInfo" runat="server" />
</form>
<script type="text/javascript">
    // The template's items and fee items, packed as the request's: "no,code,name,cost,fee|" and "no,feeNo,class,code,name,spec,unit,cost,fee,deptID,deptName,amount|".
    var P = Web.Exam.Exam_Templet, hosp = $id('hid_HospitalID').value, items = [], bills = [];
    function text(s) { return String(s).replace(/,/g, '，').replace(/\|/g, ' '); }
    function classChanged() {
        var sel = $id('ddlExamPosition'), rows = P.Bind_GBExam_SubClass($id('ddlExamClass').value).value.Rows;
        sel.options.length = 0; sel.options.add(new Option('', ''));
        rows.forEach(function (r) { sel.options.add(new Option(r.ExamSubClass, r.ExamSubClass)); });
        items = []; bills = []; render();
    }
    function addItem() {
        var code = $id('txtExamPriceCode').value.trim(), rows = P.Get_PriceInfo(code, hosp).value.Rows, no = parseInt($id('txtExamItemNo').value) || items.length + 1;
        if (rows.length == 0) { alert('没有该检查项目的价格！'); return; }
        var cost = 0;
        rows.forEach(function (p, i) { bills.push([no, i + 1, p.PriceClass, p.PriceCode, text(p.PriceName), text(p.PriceSpec), p.Unit, p.Cost, p.Cost, $id('hidDeptID').value, '', p.Amount]); cost += p.Cost; });
        items.push([no, code, text(rows[0].ClinicName), cost, cost]);
        $id('txtExamPriceCode').value = ''; $id('txtExamItemNo').value = ''; render();
    }
    function render() {
        $id('itemRows').innerHTML = items.map(function (it) { return '<tr><td>' + it.join('</td><td>') + '</td></tr>'; }).join('');
        $id('billRows').innerHTML = bills.map(function (b) { return '<tr><td>' + [b[0], b[4], b[5], b[6], b[11], b[7]].join('</td><td>') + '</td></tr>'; }).join('');
        $id('hidTemplet_Item').value = items.map(function (it) { return it.join(','); }).join('|') + (items.length ? '|' : '');
        $id('hidTemplet_Bill_Item').value = bills.map(function (b) { return b.join(','); }).join('|') + (bills.length ? '|' : '');
        $id('hidTemplet_Apply').value = [$id('ddlExamPosition').value.replace(/,/g, '$'), $id('hidExamPartInfo').value, $id('hidDeptID').value, text($id('txtReqMemo').value), $id('ddlExamDevice').value].join(',');
    }
    function save(flag) {
        if ($id('txtTempletName').value.trim() == '' || $id('ddlExamClass').value == '' || items.length == 0) { alert('请填写模板名称、检查类别并添加检查项目！'); return; }
        render();
        var res = P.SaveData(flag || $id('hidFlag').value, $id('txtTempletName').value.trim(), $id('ddlExamClass').value, $id('hidTemplet_Apply').value,
            $id('hidTemplet_Item').value, $id('hidTemplet_Bill_Item').value);
        if (res.error) { alert(res.error); return; }
        if (res.value) alert('保存成功！');
        else if (!flag && confirm('该类别下已有同名模板，是否覆盖？')) save('2');
    }
</script>
</body>
</html>
