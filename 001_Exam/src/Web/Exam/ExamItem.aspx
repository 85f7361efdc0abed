<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Interface_ExamItem" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检验项目对照</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Interface_ExamItem;
        function beforeSave() {
            if ($id('hid_Flag').value == 'Insert' && !page.IsExistBilingualExamItem($id('hid_ClinicCode').value, $id('hid_ExamLisFlag').value, $id('hid_HospitalID').value).value) { alert('该项目已有对照！'); return false; }
            return true;
        }
        function Modify() {
            var c = eventRow().cells;
            $id('hid_ClinicCode').value = $id('txt_ClinicCode').value = c[0].innerText.trim(); $id('txt_ClinicName').value = c[1].innerText.trim();
            $id('txt_ItemIDLis').value = c[2].innerText.trim(); $id('txt_ItemNameLis').value = c[3].innerText.trim(); $id('hid_Flag').value = 'Update';
        }
        function Delete() {
            if (!confirm('确定删除该对照吗？')) return;
            alert(page.DelBilingualExamItem(eventRow().cells[0].innerText.trim(), $id('hid_ExamLisFlag').value, $id('hid_HospitalID').value).value ? '删除成功！' : '删除失败！');
            $id('hid_ClinicCode').value = $id('txt_ClinicName').value = ''; $id('btnRefresh').click();
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    项目代码 <input type="text" id="txt_ClinicCode" style="width:80px" onchange="$id('hid_ClinicCode').value = this.value;" />
    项目名称 <asp:TextBox ID="txt_ClinicName" runat="server" Width="120" />
    <ajaxToolkit:AutoCompleteExtender ID="ace_ClinicItem" runat="server" TargetControlID="txt_ClinicName" />
    检验项目代码 <asp:TextBox ID="txt_ItemIDLis" runat="server" Width="80" />
    检验项目名称 <asp:TextBox ID="txt_ItemNameLis" runat="server" Width="120" />
    <asp:LinkButton ID="btnSave" runat="server" Text="保存" OnClientClick="return beforeSave();" OnClick="btnSave_Click" />
    <asp:LinkButton ID="btnRefresh" runat="server" Text="查询" OnClick="btnRefresh_Click" />
    <asp:LinkButton ID="btnBilingual" runat="server" Text="自动对照" OnClick="btnBilingual_Click" />
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
        OnPageIndexChanging="gvInfo_PageIndexChanging" OnSorting="gvInfo_Sorting" OnRowDataBound="gvInfo_RowDataBound">
        <Columns>
            <asp:BoundField DataField="ItemID" HeaderText="项目代码" SortExpression="ItemID" />
            <asp:BoundField DataField="ItemName" HeaderText="项目名称" SortExpression="ItemName" />
            <asp:BoundField DataField="ItemIDLis" HeaderText="检验项目代码" SortExpression="ItemIDLis" />
            <asp:BoundField DataField="ItemNameLis" HeaderText="检验项目名称" SortExpression="ItemNameLis" />
            <asp:TemplateField HeaderText="删除"><ItemTemplate><img src="../Image/Gridbutton/delete.gif" alt="删除" onclick="Delete()" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="修改"><ItemTemplate><img src="../Image/Gridbutton/dot_6.gif" alt="修改" onclick="Modify()" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hid_ClinicCode" runat="server" />
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_Flag" runat="server" Value="Insert" />
    <asp:HiddenField ID="hid_ClinicClass" runat="server" Value="E" />
    <asp:HiddenField ID="hid_ExamLisFlag" runat="server" />
</form>
</body>
</html>
