<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.Exam_TempletSel" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>选择检查模板</title>
    <script type="text/javascript">
        // Hands the checked templates back as "class,subclass|" (the list it was opened with checks them again).
        function sel() {
            var s = '', rows = document.getElementById('gvInfo').rows;
            for (var i = 1; i < rows.length; i++) { var c = rows[i].querySelector('input[type=checkbox]'); if (c && c.checked) s += rows[i].cells[2].innerText.trim() + ',' + rows[i].cells[3].innerText.trim() + '|'; }
            window.returnValue = s; window.close(); return false;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    模板名称 <asp:TextBox ID="txtTempletName" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Button ID="btnSel" runat="server" Text="确定" OnClientClick="return sel();" />
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnRowDataBound="gvInfo_RowDataBound" OnPageIndexChanging="gvInfo_PageIndexChanging">
        <Columns>
            <asp:TemplateField HeaderText="选择"><ItemTemplate><asp:CheckBox ID="chk" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="TempletName" HeaderText="模板名称" />
            <asp:BoundField DataField="ExamClass" HeaderText="检查类别" />
            <asp:BoundField DataField="ExamSubClass" HeaderText="子类别" />
            <asp:BoundField DataField="PerformDeptName" HeaderText="执行科室" />
            <asp:BoundField DataField="Cost" HeaderText="费用" />
        </Columns>
    </yyc:SmartGridView>
</form>
</body>
</html>
