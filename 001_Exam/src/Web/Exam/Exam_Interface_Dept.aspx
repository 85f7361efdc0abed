<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Interface_Dept" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>科室对照</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Interface_Dept;
        function beforeSave() {
            if ($id('hid_Flag').value == 'Insert') {
                $id('hid_DeptCode').value = $id('txt_DeptCode').value;
                if (!page.IsExistBilingualDept($id('hid_DeptCode').value, $id('hid_HospitalID').value).value) { alert('该科室已有对照！'); return false; }
            }
            return true;
        }
        function Modify() {
            var c = eventRow().cells;
            $id('hid_DeptCode').value = $id('txt_DeptCode').value = c[2].innerText.trim(); $id('txt_DeptName').value = c[3].innerText.trim();
            $id('txt_DeptIDPacs').value = c[4].innerText.trim(); $id('txt_DeptIDList').value = c[5].innerText.trim(); $id('hid_Flag').value = 'Update';
        }
        function Delete() {
            if (!confirm('确定删除该对照吗？')) return;
            alert(page.DelBilingualDept(eventRow().cells[2].innerText.trim(), $id('hid_HospitalID').value).value ? '删除成功！' : '删除失败！');
            $id('hid_DeptCode').value = ''; $id('btnRefresh').click();
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    科室代码 <asp:TextBox ID="txt_DeptCode" runat="server" Width="80" />
    <ajaxToolkit:AutoCompleteExtender ID="acName_Dept" runat="server" TargetControlID="txt_DeptCode" />
    科室名称 <asp:TextBox ID="txt_DeptName" runat="server" Width="100" />
    <span class="pacs">影像科室 <asp:TextBox ID="txt_DeptIDPacs" runat="server" Width="100" /></span>
    <span class="lis">检验科室 <asp:TextBox ID="txt_DeptIDList" runat="server" Width="100" /></span>
    <asp:LinkButton ID="btnSave" runat="server" Text="保存" OnClientClick="return beforeSave();" OnClick="btnSave_Click" />
    <asp:LinkButton ID="btnRefresh" runat="server" Text="查询" OnClientClick="if ($id('hid_Flag').value == 'Insert') $id('hid_DeptCode').value = $id('txt_DeptCode').value;" OnClick="btnRefresh_Click" />
    <asp:LinkButton ID="btnBilingual" runat="server" Text="自动对照" OnClick="btnBilingual_Click" />
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
        OnPageIndexChanging="gvInfo_PageIndexChanging" OnSorting="gvInfo_Sorting" OnRowDataBound="gvInfo_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="删除"><ItemTemplate><img src="../Image/Gridbutton/delete.gif" alt="删除" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="修改"><ItemTemplate><img src="../Image/Gridbutton/dot_6.gif" alt="修改" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="DeptID" HeaderText="科室代码" SortExpression="DeptID" />
            <asp:BoundField DataField="DeptName" HeaderText="科室名称" SortExpression="DeptName" />
            <asp:BoundField DataField="DeptIDPacs" HeaderText="影像科室" SortExpression="DeptIDPacs" HeaderStyle-CssClass="pacs" ItemStyle-CssClass="pacs" />
            <asp:BoundField DataField="DeptIDList" HeaderText="检验科室" SortExpression="DeptIDList" HeaderStyle-CssClass="lis" ItemStyle-CssClass="lis" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_Flag" runat="server" Value="Insert" />
    <asp:HiddenField ID="hid_Source" runat="server" />
    <asp:HiddenField ID="hid_DeptCode" runat="server" />
    <asp:HiddenField ID="hid_DeptName" runat="server" />
    <script type="text/javascript">hideColumns($id('hid_Source').value.toUpperCase());</script>
</form>
</body>
</html>
