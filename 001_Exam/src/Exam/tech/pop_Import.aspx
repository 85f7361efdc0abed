<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.Pop_Import" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>导入试题</h3>
    <p>Word 文件（.docx）：每题以题型开头，如【单选题】，其后为题目、选项 A. B. C. D.、答案：和解析：</p>
    <p><asp:FileUpload ID="FileUpload1" runat="server" accept=".docx" /> <asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" /></p>
    <p><asp:Label ID="lbl_result" runat="server" /></p>
</asp:Content>
