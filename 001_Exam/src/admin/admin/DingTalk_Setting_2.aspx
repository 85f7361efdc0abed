<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="Admin.Admin.DingTalk_Setting_2" Title="钉钉通知" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><label><input type="checkbox" id="cb_wx_notice" runat="server" /> 开启钉钉通知</label></p>
    <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></p>
    <p>接收人 <asp:TextBox ID="txt_toUser" runat="server" /> <asp:Button ID="btn_test" runat="server" Text="发送测试通知" OnClick="btn_test_Click" /></p>
</asp:Content>
