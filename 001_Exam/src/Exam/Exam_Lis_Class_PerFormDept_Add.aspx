<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.Exam_Lis_Class_PerFormDept_Add" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>类别执行科室</title>
    <script type="text/javascript" src="../Web/Exam/Exam.js"></script>
    <script type="text/javascript">
        // Puts the clicked class into the setting form of the page around this list.
        function Update_Info(mode) {
            var c = eventRow().cells, d = parent.document, set = function (id, v) { d.getElementById(id).value = v.trim(); };
            set('txt_Lis_Exam_Class', c[1].innerText); set('txt_Lis_Exam_Flag', c[2].innerText); set('txt_SerialNo', c[3].innerText); set('txt_billFlag', c[4].innerText);
            set('txt_DeptCode', c[5].innerText); set('Hid_DeptID', c[9].innerText); set('Hid_Lis_Exam_Flag', c[10].innerText);
            return false;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <yyc:SmartGridView ID="Order_GridView" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
        OnPageIndexChanging="Order_GridView_PageIndexChanging" OnSorting="Order_GridView_Sorting" OnRowDataBound="Order_GridView_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="选择"><ItemTemplate><asp:ImageButton ID="ImageButtonResult" runat="server" ImageUrl="../Web/Image/Gridbutton/dot_6.gif" OnClientClick="return Update_Info('2');" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="ExamClass" HeaderText="类别" SortExpression="ExamClass" />
            <asp:BoundField DataField="类型" HeaderText="类型" />
            <asp:BoundField DataField="SerialNo" HeaderText="序号" SortExpression="SerialNo" />
            <asp:BoundField DataField="BillFlag" HeaderText="计费方式" />
            <asp:TemplateField HeaderText="执行科室"><ItemTemplate><asp:Label ID="Lab_Dept" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="科室列表"><ItemTemplate><asp:DropDownList ID="ddlPackageUnit" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="ApplySaveFlag" HeaderText="申请去向" />
            <asp:BoundField DataField="ReportSaveFlag" HeaderText="报告去向" />
            <asp:BoundField DataField="DeptCode" HeaderText="科室代码" />
            <asp:BoundField DataField="ExamLisFlag" HeaderText="标志" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="Hid_Hospitalid" runat="server" />
</form>
</body>
</html>
