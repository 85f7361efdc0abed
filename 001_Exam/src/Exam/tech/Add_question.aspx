<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.Add_question" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>试卷试题</h3>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select exam_paper_tid.id as autoid, exam_paper_tid.points, math_question_lists.typesname, math_question_lists.question from exam_paper_tid inner join math_question_lists on math_question_lists.id=exam_paper_tid.tid where exam_paper_tid.sid=@activeid order by exam_paper_tid.orderid">
        <SelectParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <table><tr><th>题型</th><th>试题</th><th>分值</th></tr>
        <asp:Repeater ID="rpt" runat="server" DataSourceID="SqlDataSource1">
            <ItemTemplate><tr><td><%# Eval("typesname") %></td><td><%# Eval("question") %></td><td><%# Eval("points") %></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>
    <p><asp:Button ID="InsertButton" runat="server" Text="添加" OnClick="InsertButton_Click" />
        <a href="Pop_question.aspx?activeid=<%= HttpUtility.UrlEncode(activeid) %>">选择试题</a></p>
</asp:Content>
