<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.admin.User_Import" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>导入考生</h3>
    <p>把用户表中还不是考生的用户导入为考生，初始密码 <asp:TextBox ID="txt_pwd" runat="server" />
        <asp:Button ID="btn_import" runat="server" Text="导入" OnClick="btn_import_Click" /></p>
    <p><a href="../tech/exam_users.aspx">考生</a></p>
</asp:Content>
