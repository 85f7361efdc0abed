<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="exam.Exam.Ques_Lists" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>题库</h3>
    <p>用户 <asp:Label ID="lbl_user_count" runat="server" /> 人，试题 <asp:Label ID="lbl_cz_count" runat="server" /> 道</p>
    <p><asp:DropDownList ID="ddl_qtype" runat="server" AutoPostBack="true" /> <asp:DropDownList ID="ddl_dept" runat="server" AutoPostBack="true" />
        <asp:DropDownList ID="ddl_source" runat="server" AutoPostBack="true" /> <a href="Ques_Import.aspx">导入试题</a></p>
    <asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, typesname, question, answer, score, grade, source from math_question_lists where typesname like @typesname + '%' and isnull(grade, '') like @grade + '%' and isnull(source, '') like @source + '%' order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="typesname" ControlID="ddl_qtype" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="grade" ControlID="ddl_dept" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="source" ControlID="ddl_source" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_ques" runat="server" DataSourceID="sds">
        <LayoutTemplate><table><tr><th>题型</th><th>试题</th><th>答案</th><th>分值</th><th>来源</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("typesname") %></td><td><%# Eval("question") %></td><td><%# Eval("answer") %></td><td><%# Eval("score") %></td><td><%# Eval("source") %></td>
            <td><a href="../tech/Ques_New.aspx?id=<%# Eval("id") %>">编辑</a></td></tr></ItemTemplate>
    </asp:ListView>
</asp:Content>
