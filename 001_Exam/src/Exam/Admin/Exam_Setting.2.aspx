<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.admin.Exam_Setting" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>数据维护</h3>
    <p>多选题少选
        <label><input type="radio" name="rbl_score" value="0" <%= s == "0" ? "checked=\"checked\"" : "" %> onclick="location.href='?t=setting&value=0'" />不得分</label>
        <label><input type="radio" name="rbl_score" value="1" <%= s == "1" ? "checked=\"checked\"" : "" %> onclick="location.href='?t=setting&value=1'" />得一半分</label></p>
    <p>清空的表：<asp:Label ID="lbl_db" runat="server" Text="exam_answer;survery_answer" />
        <asp:Button ID="btn_clear" runat="server" Text="清空数据" OnClick="btn_clear_Click" OnClientClick="return confirm('确定清空？');" /></p>
    <p><asp:Button ID="btn_backup" runat="server" Text="备份数据库" OnClick="btn_backup_Click" /></p>
</asp:Content>
