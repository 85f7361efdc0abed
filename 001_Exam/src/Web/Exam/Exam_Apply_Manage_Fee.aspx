<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Apply_Manage_Fee" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>检查申请费用</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="姓名" /></td><td><asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label2" runat="server" Text="性别" /></td><td><asp:TextBox ID="txtSex" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label3" runat="server" Text="出生日期" /></td><td><asp:TextBox ID="txtDateOfBirth" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="申请日期" /></td><td><asp:TextBox ID="txtReqDate" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label5" runat="server" Text="申请科室" /></td><td><asp:TextBox ID="txtReqDept" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label6" runat="server" Text="申请医生" /></td><td><asp:TextBox ID="txtReqDoctor" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label7" runat="server" Text="执行科室" /></td><td><asp:TextBox ID="txtPerformDept" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label8" runat="server" Text="病人ID" /></td><td><asp:TextBox ID="txtPatientID" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label10" runat="server" Text="检查类别" /></td><td><asp:TextBox ID="txtExamClass" runat="server" ReadOnly="true" /></td></tr>
        <tr><td><asp:Label ID="Label11" runat="server" Text="检查子类别" /></td><td><asp:TextBox ID="txtExamSubClass" runat="server" ReadOnly="true" /></td>
            <td><asp:Label ID="Label12" runat="server" Text="检查项目" /></td><td><asp:TextBox ID="txtExamPriceCode" runat="server" ReadOnly="true" /></td></tr>
    </table>
    <yyc:SmartGridView ID="gvInfo" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20" OnPageIndexChanging="gvInfo_PageIndexChanging" />
    <input type="button" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
