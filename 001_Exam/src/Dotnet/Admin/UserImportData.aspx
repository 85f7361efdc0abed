<%@ Page Language="C#" AutoEventWireup="true" Inherits="Dotnet.Admin.UserImportData" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>导入</title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbl_title" runat="server" /></h3>
        <asp:HiddenField ID="hf_tablename" runat="server" />
        <p>Excel 文件（列：用户名、密码、显示名、员工号、电话、传真、邮件、职务、部门、私人手机、性别、公司组织、自我简介）
            <asp:FileUpload ID="FileUpload1" runat="server" /></p>
        <p><asp:CheckBox ID="cb_del" runat="server" Text="先清空全部用户" /></p>
        <p><asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
            <asp:Button ID="Button2" runat="server" Text="关闭" UseSubmitBehavior="false" OnClientClick="if (parent.layer) parent.layer.closeAll(); return false;" /></p>
    </form>
</body>
</html>
