<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Interface_Hospital" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>医院对照</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Interface_Hospital;
        function hosp() { return $id('hid_HospitalID').value; }
        function save() {
            var d = $id('ddl_Hospital'), flag = $id('hid_Flag').value || 'Insert';
            if (flag == 'Insert' && !page.IsExistBilingualHospital(d.value).value) { alert('该医院已有对照！'); return; }
            alert(page.SaveBilingualHospitalID(d.value, d.options[d.selectedIndex].text, $id('txt_HospitalIDPacs').value, $id('txt_HospitalIDList').value, flag).value ? '保存成功！' : '保存失败！');
            location.href = location.href;
        }
        function Modify() {
            var c = eventRow().cells;
            $id('ddl_Hospital').value = c[0].innerText; $id('txt_HospitalIDPacs').value = c[2].innerText.trim(); $id('txt_HospitalIDList').value = c[3].innerText.trim();
            $id('hid_Flag').value = 'Update';
        }
        function Delete() {
            if (!confirm('确定删除该对照吗？')) return;
            alert(page.DelBilingualHospital(eventRow().cells[0].innerText).value ? '删除成功！' : '删除失败！'); location.href = location.href;
        }
        function bilingual() { alert(page.BilingualHospital(hosp()).value ? '自动对照成功！' : '自动对照失败！'); location.href = location.href; }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    医院 <asp:DropDownList ID="ddl_Hospital" runat="server" />
    <span class="pacs">影像医院名 <asp:TextBox ID="txt_HospitalIDPacs" runat="server" /></span>
    <span class="lis">检验医院名 <asp:TextBox ID="txt_HospitalIDList" runat="server" /></span>
    <a href="javascript:save()">保存</a> <a href="javascript:bilingual()">自动对照</a>
    <table border="1" cellspacing="0">
        <tr><th>医院ID</th><th>医院名称</th><th class="pacs">影像医院名</th><th class="lis">检验医院名</th><th>修改</th><th>删除</th></tr>
        <%= strInfo %>
    </table>
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_Flag" runat="server" Value="Insert" />
    <asp:HiddenField ID="hid_Source" runat="server" />
    <script type="text/javascript">hideColumns({ Lab: 'LAB', Exam: 'EXAM' }[$id('hid_Source').value]);</script>
</form>
</body>
</html>
