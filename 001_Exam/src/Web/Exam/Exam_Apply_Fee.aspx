<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Apply_Fee" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查费用</title>
    <script type="text/javascript" src="Exam.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="申请科室" /></td><td><asp:TextBox ID="txtReqDept" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label2" runat="server" Text="申请医生" /></td><td><asp:TextBox ID="txtReqDoctor" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label3" runat="server" Text="申请号" /></td><td><asp:TextBox ID="txtExamNo" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="项目序号" /></td><td><asp:TextBox ID="txtExamItemNo" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label5" runat="server" Text="费用序号" /></td><td><asp:TextBox ID="txtFeeItemNo" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label7" runat="server" Text="类别" /></td><td><asp:DropDownList ID="ddlPriceClass" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label8" runat="server" Text="收费项目" /></td><td><asp:TextBox ID="txtPriceName" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label9" runat="server" Text="规格" /></td><td><asp:TextBox ID="txtSpecification" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label6" runat="server" Text="单位" /></td><td><asp:TextBox ID="txtUnit" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label10" runat="server" Text="单价" /></td><td><asp:TextBox ID="txtPrice" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label11" runat="server" Text="数量" /></td><td><asp:TextBox ID="txtAmount" runat="server" onchange="amountChanged()" /></td>
            <td><asp:Label ID="Label12" runat="server" Text="执行科室" /></td><td><asp:DropDownList ID="ddlPerformDept" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label16" runat="server" Text="费用" /></td><td><asp:TextBox ID="txtCost" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label13" runat="server" Text="应收费用" /></td><td><asp:TextBox ID="txtFee" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label14" runat="server" Text="日期" /></td><td><asp:TextBox ID="txtBillDate" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label15" runat="server" Text="操作员" /></td><td><asp:TextBox ID="txtOperatorNo" runat="server" ReadOnly="true" /></td></tr>
    </table>
    <ajaxToolkit:AutoCompleteExtender ID="acName" runat="server" TargetControlID="txtPriceName" />
    <input type="button" value="修改" onclick="updateRow()" /> <input type="button" value="确定" onclick="saveFee()" /> <input type="button" value="关闭" onclick="window.close()" />
    <table border="1">
        <thead><tr><th>修改</th><th>删除</th><th>项目序号</th><th>费用序号</th><th>收费项目</th><th>规格</th><th>数量</th><th>单位</th><th>单价</th><th>费用</th><th>应收费用</th></tr></thead>
        <tbody id="billRows"><%= BillItem %></tbody>
    </table>
    <asp:HiddenField ID="hidPriceClass" runat="server" />
    <asp:HiddenField ID="hidPriceCode" runat="server" />
    <asp:HiddenField ID="hidPriceClassName" runat="server" />
    <asp:HiddenField ID="hidFeeNumerator" runat="server" />
    <asp:HiddenField ID="hidFeeDenominator" runat="server" />
    <asp:HiddenField ID="hidFeeFree" runat="server" />
    <asp:HiddenField ID="hidOutpInvoiceClass" runat="server" />
    <asp:HiddenField ID="hidPerformDeptID" runat="server" />
    <asp:HiddenField ID="hidPerformDeptAll" runat="server" />
    <asp:HiddenField ID="h_System_Money" runat="server" />
    <asp:HiddenField ID="hidOrderDeptID" runat="server" />
    <asp:HiddenField ID="hidOrderDeptName" runat="server" />
    <asp:HiddenField ID="hidDrugDept" runat="server" />
    <asp:HiddenField ID="hidClinicDept" runat="server" />
    <asp:HiddenField ID="hidInfo" runat="server" />
    <asp:HiddenField ID="hidFlag" runat="server" />
    <asp:HiddenField ID="hidExamItemNo" runat="server" />
    <asp:HiddenField ID="hidPerformDeptName" runat="server" />
    <asp:HiddenField ID="hidHospitalID" runat="server" />
</form>
<script type="text/javascript">
    // The fee items of one exam item ("no,feeNo,class,code,name,spec,unit,cost,fee,deptID,deptName,amount"): a saved
    // request's from the server (Flag=2), else those the request page handed over (Info); changed, they go back to it.
    var rows = [], editing = -1, digits = parseInt($id('h_System_Money').value) || 2, dept = $id('ddlPerformDept');
    function num(s) { var n = parseFloat(s); return isNaN(n) ? 0 : n; }
    function round(n) { return n.toFixed(digits); }
    function deptName() { return $id('hidPerformDeptName').value || (dept.selectedIndex >= 0 ? dept.options[dept.selectedIndex].text : ''); }
    function load() {
        var t = $id('billRows').rows;
        for (var i = 0; i < t.length; i++) {
            var c = []; for (var j = 0; j < t[i].cells.length; j++) c.push(t[i].cells[j].innerText.trim());
            rows.push([c[2], c[3], c[4], c[6], c[5], c[7], c[9], c[12], c[13], c[11], deptName(), c[8]]);
        }
        if (rows.length == 0) $id('hidInfo').value.split('|').forEach(function (s) { if (s != '') rows.push(s.split(',')); });
        render();
    }
    function render() {
        $id('billRows').innerHTML = rows.map(function (r, i) {
            return '<tr><td><img src="../Image/Gridbutton/dot_6.gif" alt="修改" onclick="EditData(' + i + ')" /></td><td><img src="../Image/Gridbutton/delete.gif" alt="删除" onclick="deleteData(' + i + ')" /></td>'
                + '<td>' + r[0] + '</td><td>' + r[1] + '</td><td>' + r[4] + '</td><td>' + r[5] + '</td><td>' + r[11] + '</td><td>' + r[6] + '</td><td>'
                + round(num(r[7]) / (num(r[11]) || 1)) + '</td><td>' + r[7] + '</td><td>' + r[8] + '</td></tr>';
        }).join('');
    }
    function EditData(i) {
        var r = rows[i]; editing = i;
        $id('txtFeeItemNo').value = r[1]; $id('ddlPriceClass').value = r[2]; $id('txtPriceName').value = r[4]; $id('txtSpecification').value = r[5];
        $id('txtUnit').value = r[6]; $id('txtAmount').value = r[11]; $id('txtPrice').value = round(num(r[7]) / (num(r[11]) || 1));
        $id('txtCost').value = r[7]; $id('txtFee').value = r[8];
    }
    function amountChanged() {
        if (editing < 0) return;
        var r = rows[editing], cost = num($id('txtPrice').value) * num($id('txtAmount').value), part = num(r[7]) ? num(r[8]) / num(r[7]) : 1;
        $id('txtCost').value = round(cost); $id('txtFee').value = round(cost * part);
    }
    function updateRow() {
        if (editing < 0) return;
        var r = rows[editing]; r[11] = $id('txtAmount').value; r[7] = $id('txtCost').value; r[8] = $id('txtFee').value;
        render();
    }
    function deleteData(i) { rows.splice(i, 1); editing = -1; render(); }
    function saveFee() {
        if (window.opener && window.opener.setFeeRows) window.opener.setFeeRows($id('hidExamItemNo').value, rows.map(function (r) { return r.join(','); }).join('|'));
        window.close();
    }
    load();
</script>
</body>
</html>
