<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.Exam_Templet_Bill" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查模板费用</title>
</head>
<body>
<form id="form1" runat="server">
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="ExamItemNo" HeaderText="项目序号" />
            <asp:BoundField DataField="FeeItemNo" HeaderText="费用序号" />
            <asp:BoundField DataField="PriceName" HeaderText="名称" />
            <asp:BoundField DataField="PriceSpec" HeaderText="规格" />
            <asp:BoundField DataField="Unit" HeaderText="单位" />
            <asp:BoundField DataField="Amount" HeaderText="数量" />
            <asp:BoundField DataField="Cost" HeaderText="费用" />
            <asp:BoundField DataField="PerformDeptName" HeaderText="执行科室" />
        </Columns>
    </yyc:SmartGridView>
</form>
</body>
</html>
