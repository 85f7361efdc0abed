<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.admin.Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>考试管理</h3>
    <p><a href="<%=apppath%>Exam/Exam/Ques_Lists.aspx">题库</a> <a href="<%=apppath%>Exam/tech/Paper_mgr.aspx">问卷</a></p>
</asp:Content>
