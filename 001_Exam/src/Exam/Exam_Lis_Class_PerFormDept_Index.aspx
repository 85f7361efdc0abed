<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.Exam_Lis_Class_PerFormDept_Index" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>执行科室设置</title>
    <script type="text/javascript" src="../Web/Exam/Exam.js"></script>
    <script type="text/javascript">
        // Saves (Update) or clears (Delete) the perform departments of the class picked in the list below.
        function setDept(act) {
            if ($id('txt_Lis_Exam_Class').value == '') { alert('请先双击选择类别！'); return false; }
            alert(postHandler('Exam_Lis_DeptCodeSetting.ashx', { ExamClass: $id('txt_Lis_Exam_Class').value, ExamLisFlag: $id('Hid_Lis_Exam_Flag').value,
                DeptCode: $id('Hid_DeptID').value, HospitalID: $id('Hid_Hospitalid').value, ActMothed: act }));
            $id('list').contentWindow.location.reload();
            return false;
        }
        function selectDept() { openDialog('Exam_Lis_PerformDept_Select.aspx'); }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <his:TitleTool ID="TitleTool1" runat="server" />
    类别 <asp:TextBox ID="txt_Lis_Exam_Class" runat="server" ReadOnly="true" Width="80" />
    序号 <asp:TextBox ID="txt_SerialNo" runat="server" ReadOnly="true" Width="40" />
    类型 <asp:TextBox ID="txt_Lis_Exam_Flag" runat="server" ReadOnly="true" Width="40" />
    计费方式 <asp:TextBox ID="txt_billFlag" runat="server" ReadOnly="true" Width="40" />
    执行科室 <asp:TextBox ID="txt_DeptCode" runat="server" Width="200" ReadOnly="true" /> <a href="javascript:selectDept()">选择</a>
    <ajaxToolkit:AutoCompleteExtender ID="acName_Diag" runat="server" TargetControlID="txt_DeptCode" />
    <asp:LinkButton ID="link_Add" runat="server" Text="设置" OnClientClick="return setDept('Update');" />
    <asp:LinkButton ID="link_Del" runat="server" Text="删除" OnClientClick="return confirm('确定删除该类别的执行科室吗？') && setDept('Delete');" />
    <asp:HiddenField ID="Hid_Lis_Exam_Flag" runat="server" />
    <asp:HiddenField ID="Hid_Hospitalid" runat="server" />
    <asp:HiddenField ID="Hid_DeptID" runat="server" />
    <iframe id="list" src="Exam_Lis_Class_PerFormDept_Add.aspx" style="width:100%;height:450px" frameborder="0"></iframe>
</form>
</body>
</html>
