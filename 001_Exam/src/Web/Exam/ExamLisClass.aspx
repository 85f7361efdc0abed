<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Interface_ExamLisClass" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>检查检验类别对照</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Interface_ExamLisClass;
        function hosp() { return $id('hid_HospitalID').value; }
        function flag() { return $id('h_ExamLisFlag').value; }
        function save() {
            var c = $id('ddl_ExamClass').value, mode = $id('hid_Flag').value || 'Insert';
            if (mode == 'Insert' && !page.IsExistBilingualExamLisClass(c, flag(), hosp()).value) { alert('该类别已有对照！'); return; }
            alert(page.SaveBilingualExamLisClassList(c, flag(), $id('txt_Modality').value, mode, hosp()).value ? '保存成功！' : '保存失败！');
            location.href = location.href;
        }
        function Modify() {
            var c = eventRow().cells;
            $id('ddl_ExamClass').value = c[0].innerText.trim(); $id('txt_Modality').value = c[2].innerText.trim(); $id('hid_Flag').value = 'Update';
        }
        function Delete() {
            if (!confirm('确定删除该对照吗？')) return;
            alert(page.DelBilingualExamLisClass(eventRow().cells[0].innerText.trim(), flag(), hosp()).value ? '删除成功！' : '删除失败！'); location.href = location.href;
        }
        function bilingual() { alert(page.BilingualExamLisClass(flag(), hosp()).value ? '自动对照成功！' : '自动对照失败！'); location.href = location.href; }
        // Maps the hospital, the departments, the workers and the classes of this kind (lab: also specimens and items) at once.
        function bilingualAll() { alert(postHandler('../../Exam/Exam_Disponse.ashx', { Flag: 7, ExamLisFlag: flag() })); location.href = location.href; }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    类别 <asp:DropDownList ID="ddl_ExamClass" runat="server" />
    <asp:DropDownList ID="ddl_ExamLisFlag" runat="server" Enabled="false"><asp:ListItem Value="0">检查</asp:ListItem><asp:ListItem Value="1">检验</asp:ListItem></asp:DropDownList>
    对照名 <asp:TextBox ID="txt_Modality" runat="server" />
    <a href="javascript:save()">保存</a> <a href="javascript:bilingual()">自动对照</a> <a href="javascript:bilingualAll()">全部自动对照</a>
    <table border="1" cellspacing="0">
        <tr><th>类别</th><th>检查检验标志</th><th>对照名</th><th style="display:none">标志</th><th>修改</th><th>删除</th></tr>
        <%= strInfo %>
    </table>
    <asp:HiddenField ID="hid_HospitalID" runat="server" />
    <asp:HiddenField ID="hid_Flag" runat="server" Value="Insert" />
    <asp:HiddenField ID="hid_ExamClass" runat="server" />
    <asp:HiddenField ID="hid_ExamLisFlag" runat="server" />
    <input type="hidden" id="h_ExamLisFlag" runat="server" />
    <script type="text/javascript">$id('ddl_ExamLisFlag').value = flag();</script>
</form>
</body>
</html>
