<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.Admin.Exam_Setting" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>考试设置</h3>
    <p>多选题少选 <asp:DropDownList ID="ddl_mul" runat="server">
        <asp:ListItem Value="0" Text="不得分" />
        <asp:ListItem Value="1" Text="得一半分" />
    </asp:DropDownList></p>
    <p>试题来源（一行一个）<br /><asp:TextBox ID="txt_source" runat="server" TextMode="MultiLine" Rows="8" /></p>
    <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></p>
</asp:Content>
