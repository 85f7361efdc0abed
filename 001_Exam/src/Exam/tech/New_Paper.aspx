<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.New_paper" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>试卷</h3>
    <p>试卷名称 <asp:TextBox ID="title" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="title" ErrorMessage="请输入试卷名称" /></p>
    <p>开始日期 <asp:TextBox ID="txt_startdate" runat="server" /> 结束日期 <asp:TextBox ID="txt_enddate" runat="server" />（yyyy-MM-dd，空为不限）</p>
    <p>考试时长（分钟）<asp:TextBox ID="txt_during" runat="server" Text="60" /> 可考次数（0 为不限）<asp:TextBox ID="txt_times" runat="server" Text="1" /></p>
    <p>分类 <asp:DropDownList ID="ddl_catname" runat="server" />
        试题顺序 <asp:DropDownList ID="ddl_isdaluan" runat="server">
            <asp:ListItem Value="0" Text="不打乱" />
            <asp:ListItem Value="1" Text="打乱" />
        </asp:DropDownList></p>
    <p><asp:Button ID="LinkButton1" runat="server" Text="下一步" OnClick="LinkButton1_Click" />
        <% if (paperid != 0) { %><a href="Paper_Add_Question.aspx?activeid=<%= paperid %>">试题</a><% } %></p>
</asp:Content>
