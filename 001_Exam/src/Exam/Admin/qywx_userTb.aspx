<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.admin.qywx_userTb" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>企业微信用户同步</h3>
</asp:Content>
