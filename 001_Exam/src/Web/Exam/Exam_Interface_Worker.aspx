<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Interface_Worker" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>工作人员对照</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Interface_Worker;
        function takeWorker() { if ($id('hid_Flag').value == 'Insert') $id('hid_WorkerID').value = $id('txt_WorkerID').value; return true; }
        function Modify() {
            var c = eventRow().cells;
            $id('hid_WorkerID').value = $id('txt_WorkerID').value = c[2].innerText.trim(); $id('txt_WorkerName').value = c[3].innerText.trim();
            $id('txt_NamePacs').value = c[4].innerText.trim(); $id('txt_NameLis').value = c[5].innerText.trim(); $id('hid_Flag').value = 'Update';
        }
        function Delete() {
            if (!confirm('确定删除该对照吗？')) return;
            alert(page.DelBilingualWorker(eventRow().cells[2].innerText.trim(), $id('hid_HospitalID').value).value ? '删除成功！' : '删除失败！');
            $id('hid_WorkerID').value = ''; $id('btnRefresh').click();
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    工号 <asp:TextBox ID="txt_WorkerID" runat="server" Width="80" />
    <ajaxToolkit:AutoCompleteExtender ID="act_Worker" runat="server" TargetControlID="txt_WorkerID" />
    姓名 <asp:TextBox ID="txt_WorkerName" runat="server" Width="100" />
    <span class="pacs">影像姓名 <asp:TextBox ID="txt_NamePacs" runat="server" Width="100" /></span>
    <span class="lis">检验姓名 <asp:TextBox ID="txt_NameLis" runat="server" Width="100" /></span>
    <asp:LinkButton ID="btnSave" runat="server" Text="保存" OnClientClick="return takeWorker();" OnClick="btnSave_Click" />
    <asp:LinkButton ID="btnRefresh" runat="server" Text="查询" OnClientClick="return takeWorker();" OnClick="btnRefresh_Click" />
    <asp:LinkButton ID="btnBilingual" runat="server" Text="自动对照" OnClick="btnBilingual_Click" />
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
        OnPageIndexChanging="gvInfo_PageIndexChanging" OnSorting="gvInfo_Sorting" OnRowDataBound="gvInfo_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="删除"><ItemTemplate><img src="../Image/Gridbutton/delete.gif" alt="删除" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="修改"><ItemTemplate><img src="../Image/Gridbutton/dot_6.gif" alt="修改" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="WorkerID" HeaderText="工号" SortExpression="WorkerID" />
            <asp:BoundField DataField="Name" HeaderText="姓名" SortExpression="Name" />
            <asp:BoundField DataField="NamePacs" HeaderText="影像姓名" SortExpression="NamePacs" HeaderStyle-CssClass="pacs" ItemStyle-CssClass="pacs" />
            <asp:BoundField DataField="NameLis" HeaderText="检验姓名" SortExpression="NameLis" HeaderStyle-CssClass="lis" ItemStyle-CssClass="lis" />
        </Columns>
    </yyc:SmartGridView>
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_Flag" runat="server" Value="Insert" />
    <asp:HiddenField ID="hid_Source" runat="server" />
    <asp:HiddenField ID="hid_WorkerID" runat="server" />
    <script type="text/javascript">hideColumns($id('hid_Source').value.toUpperCase());</script>
</form>
</body>
</html>
