<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_ThirdParty_AddFee" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检查费用增加</title>
    <script type="text/javascript" src="Exam.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table>
    <tr><td>病人ID</td><td><asp:TextBox ID="txtPatientID" runat="server" ReadOnly="true" /></td><td>就诊号</td><td><asp:TextBox ID="txtVisitNo" runat="server" ReadOnly="true" /></td>
        <td>申请号</td><td><asp:TextBox ID="txtExamNo" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>姓名</td><td><asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></td><td>性别</td><td><asp:TextBox ID="txt_Sex" runat="server" ReadOnly="true" /></td>
        <td>出生日期</td><td><asp:TextBox ID="txtBirthday" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>费别</td><td><asp:TextBox ID="txt_FeeType" runat="server" ReadOnly="true" /></td><td>床号</td><td><asp:TextBox ID="txtBedNo" runat="server" ReadOnly="true" /></td>
        <td>病人来源</td><td><asp:TextBox ID="txt_PatientSource" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>检查类别</td><td><asp:TextBox ID="txt_ExamClass" runat="server" ReadOnly="true" /></td><td>子类别</td><td><asp:TextBox ID="txt_ExamSubClass" runat="server" ReadOnly="true" /></td>
        <td>执行科室</td><td><asp:TextBox ID="txtPerformDept" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>申请科室</td><td><asp:TextBox ID="txt_ReqDept" runat="server" ReadOnly="true" /></td><td>申请医生</td><td><asp:TextBox ID="txt_ReqDoctor" runat="server" ReadOnly="true" /></td>
        <td>申请日期</td><td><asp:TextBox ID="txt_ReqDate" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>费用</td><td><asp:TextBox ID="txtAllCost" runat="server" ReadOnly="true" /></td><td>应收费用</td><td><asp:TextBox ID="txtAllFee" runat="server" ReadOnly="true" /></td></tr>
    </table>
    <table border="1"><thead><tr><th style="display:none"></th><th></th><th>类别</th><th>名称</th><th>规格</th><th>单位</th><th>单价</th><th>数量</th><th>执行科室</th><th>费用</th><th>应收费用</th></tr></thead>
        <tbody><%= ItemInfo %></tbody><tbody id="newRows"></tbody></table>
    费用类别 <asp:DropDownList ID="drop_PriceClass" runat="server" />
    项目 <asp:TextBox ID="txt_PriceName" runat="server" /><ajaxToolkit:AutoCompleteExtender ID="acName" runat="server" TargetControlID="txt_PriceName" />
    数量 <input type="text" id="txtAmount" value="1" size="4" />
    执行科室 <asp:DropDownList ID="drop_PerformDept" runat="server" />
    <input type="button" value="查找" onclick="findPrices()" />
    <select id="selPrice" size="5" style="min-width:300px"></select> <input type="button" value="添加" onclick="addFee()" />
    <br /><input type="button" value="保存" onclick="saveFee()" /> <input type="button" value="关闭" onclick="window.close()" />
    <asp:HiddenField ID="h_EntrFlag" runat="server" /><asp:HiddenField ID="h_EntrUnitFlag" runat="server" /><asp:HiddenField ID="h_AdmissionID" runat="server" />
    <asp:HiddenField ID="h_VisitNo" runat="server" /><asp:HiddenField ID="h_RecipeNo" runat="server" /><asp:HiddenField ID="h_OrderNo" runat="server" />
    <asp:HiddenField ID="h_OrderSubNo" runat="server" /><asp:HiddenField ID="h_Operator" runat="server" /><asp:HiddenField ID="h_HosptialID" runat="server" />
    <asp:HiddenField ID="h_Dept" runat="server" /><asp:HiddenField ID="h_WorkerID" runat="server" /><asp:HiddenField ID="h_ReqDept" runat="server" />
    <asp:HiddenField ID="h_ClinicDept" runat="server" /><asp:HiddenField ID="h_ReqDoctor" runat="server" /><asp:HiddenField ID="h_PerformDept" runat="server" />
    <asp:HiddenField ID="h_Price" runat="server" />
</form>
<script type="text/javascript">
    // The price list of the class (GetPriceList, for the request's fee type) and the fees added: "class,code,name,spec,unit,amount,price,cost,fee,dept" each.
    var P = Web.Exam.Exam_ThirdParty_AddFee, hosp = $id('h_HosptialID').value, prices = [], added = [];
    (function () {
        var s = $id('drop_PerformDept'), depts = $id('h_ClinicDept').value ? JSON.parse($id('h_ClinicDept').value) : [];
        depts.forEach(function (d) { var o = new Option(d.DeptName, d.DeptID); o.selected = d.DeptID == $id('h_PerformDept').value; s.options.add(o); });
        $id('h_EntrFlag').value = $id('h_AdmissionID').value == '0' ? '1' : '0';
    })();
    function findPrices() {
        var res = P.GetPriceList($id('txt_FeeType').value, $id('drop_PriceClass').value, $id('txt_PriceName').value, '', '', $id('txtAmount').value, hosp, $id('h_EntrFlag').value);
        if (res.error) { alert(res.error); return; }
        prices = JSON.parse(res.value); var s = $id('selPrice'); s.options.length = 0;
        prices.forEach(function (p, i) { s.options.add(new Option(p.PriceName + ' ' + p.PriceSpec + ' ' + p.Price + '/' + p.Unit, i)); });
    }
    function addFee() {
        var p = prices[$id('selPrice').value]; if (!p) { alert('请选择项目！'); return; }
        var dept = $id('drop_PerformDept');
        added.push([p.PriceClass, p.PriceCode, p.PriceName, p.PriceSpec, p.Unit, p.Amount, p.Price, p.Cost, p.Fee, dept.value]);
        $id('newRows').insertRow(-1).innerHTML = '<td style="display:none"></td><td>新增</td><td>' + p.PriceClass + '</td><td>' + p.PriceName + '</td><td>' + p.PriceSpec + '</td><td>' + p.Unit
            + '</td><td>' + p.Price + '</td><td>' + p.Amount + '</td><td>' + (dept.selectedIndex >= 0 ? dept.options[dept.selectedIndex].text : '') + '</td><td>' + p.Cost + '</td><td>' + p.Fee + '</td>';
    }
    function saveFee() {
        if (added.length == 0) { alert('请添加费用！'); return; }
        var cost = 0, fee = 0; added.forEach(function (a) { cost += parseFloat(a[7]); fee += parseFloat(a[8]); });
        var master = [$id('txtExamNo').value, $id('txtPatientID').value, $id('txt_FeeType').value, $id('h_EntrFlag').value, $id('h_AdmissionID').value,
            $id('txtVisitNo').value, hosp, $id('h_Operator').value].join(',');
        var res = P.SaveFee($id('txtExamNo').value, $id('h_ReqDept').value, $id('h_ReqDoctor').value, master, added.map(function (a) { return a.join(','); }).join('|'), fee, cost);
        if (res.error) { alert(res.error); return; }
        alert(res.value ? '保存成功！' : '保存失败！'); if (res.value) { window.returnValue = '1'; location.reload(); }
    }
</script>
</body>
</html>
