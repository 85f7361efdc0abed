<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Templet_List" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查申请模板列表</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        // A template's items, fee items and cost below the list; from a request (Type=2) choosing one hands "name,class" back.
        function show(name, cls) {
            var P = Web.Exam.Exam_Templet_List, items = P.Get_Templet_Item(name, cls).value.Rows, bills = P.Get_Templet_Bill_Item(name, cls).value.Rows;
            $id('itemRows').innerHTML = items.map(function (r) { return '<tr><td>' + [r.ExamItemNo, r.ExamPriceCode, r.ExamItem, r.Cost].join('</td><td>') + '</td></tr>'; }).join('');
            $id('billRows').innerHTML = bills.map(function (r) { return '<tr><td>' + [r.ExamItemNo, r.PriceName, r.PriceSpec, r.Unit, r.Amount, r.Cost, r.PerformDeptName].join('</td><td>') + '</td></tr>'; }).join('');
            $id('sumCost').innerText = P.Get_SumCost(name, cls, '').value.Rows[0].SumCost;
        }
        function choose(name, cls) { window.returnValue = name + ',' + cls; if (window.opener && window.opener.useTemplet) window.opener.useTemplet(name, cls); window.close(); }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <yyc:SmartGridView ID="gvInfo_Temp" runat="server" AutoGenerateColumns="false" OnRowCommand="gvInfo_Temp_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="选择"><ItemTemplate><a href="javascript:void(0)" onclick='<%# "choose(\"" + Eval("TempletName") + "\", \"" + Eval("ExamClass") + "\")" %>'>选择</a></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:ImageButton ID="btnDel" runat="server" CommandName="cmdDel" CommandArgument='<%# Eval("ExamClass") %>'
                ImageUrl="../Image/Gridbutton/delete.gif" AlternateText="删除" OnClientClick="return confirm('确定删除该模板吗？');" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="TempletName" HeaderText="模板名称" />
            <asp:BoundField DataField="ExamClass" HeaderText="检查类别" />
            <asp:BoundField DataField="ExamSubClass" HeaderText="子类别" />
            <asp:BoundField DataField="PerformDeptName" HeaderText="执行科室" />
            <asp:BoundField DataField="ExamDevice" HeaderText="检查设备" />
            <asp:BoundField DataField="Cost" HeaderText="费用" />
            <asp:TemplateField HeaderText="明细"><ItemTemplate><a href="javascript:void(0)" onclick='<%# "show(\"" + Eval("TempletName") + "\", \"" + Eval("ExamClass") + "\")" %>'>明细</a></ItemTemplate></asp:TemplateField>
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hidType" runat="server" />
    <table border="1"><thead><tr><th>序号</th><th>代码</th><th>检查项目</th><th>费用</th></tr></thead><tbody id="itemRows"></tbody></table>
    <table border="1"><thead><tr><th>序号</th><th>名称</th><th>规格</th><th>单位</th><th>数量</th><th>费用</th><th>执行科室</th></tr></thead><tbody id="billRows"></tbody></table>
    合计费用：<span id="sumCost"></span>
</form>
</body>
</html>
