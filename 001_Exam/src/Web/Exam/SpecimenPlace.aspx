<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Interface_SpecimenPlace" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>标本部位对照</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Interface_SpecimenPlace;
        function hosp() { return $id('hid_HospitalID').value; }
        function save() {
            var d = $id('ddl_PlaceName'), name = d.options[d.selectedIndex].text, lis = $id('txt_PlaceNameLis').value, mode = $id('hid_Flag').value || 'Insert';
            if (!page.IsExistBilingualSpecimenPlace(name, lis, hosp()).value) { alert('该对照已存在！'); return; }
            alert(page.SaveBilingualSpecimenPlace(d.value, name, $id('hid_OldPlaceNameLis').value, lis, mode, hosp()).value ? '保存成功！' : '保存失败！');
            location.href = location.href;
        }
        function Modify() {
            var c = eventRow().cells;
            $id('ddl_PlaceName').value = c[0].innerText.trim(); $id('hid_OldPlaceNameLis').value = $id('txt_PlaceNameLis').value = c[2].innerText.trim();
            $id('hid_Flag').value = 'Update';
        }
        function Delete() {
            if (!confirm('确定删除该对照吗？')) return;
            var c = eventRow().cells;
            alert(page.DelBilingualSpecimenPlace(c[1].innerText.trim(), c[2].innerText.trim(), hosp()).value ? '删除成功！' : '删除失败！'); location.href = location.href;
        }
        function bilingual() { alert(page.BilingualSpecimenPlace(hosp()).value ? '自动对照成功！' : '自动对照失败！'); location.href = location.href; }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    标本部位 <asp:DropDownList ID="ddl_PlaceName" runat="server" />
    检验部位名 <asp:TextBox ID="txt_PlaceNameLis" runat="server" />
    <a href="javascript:save()">保存</a> <a href="javascript:bilingual()">自动对照</a>
    <table border="1" cellspacing="0">
        <tr><th style="display:none">部位ID</th><th>标本部位</th><th>检验部位名</th><th>修改</th><th>删除</th></tr>
        <%= strInfo %>
    </table>
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_Flag" runat="server" Value="Insert" />
    <asp:HiddenField ID="hid_OldPlaceNameLis" runat="server" />
</form>
</body>
</html>
