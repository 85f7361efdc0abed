<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.Paper_Add_Question" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>试卷试题</h3>
    <p><a href="Pop_question.aspx?activeid=<%= HttpUtility.UrlEncode(activeid) %>">添加试题</a>
        <a href="New_Paper.aspx?activeid=<%= HttpUtility.UrlEncode(activeid) %>">试卷设置</a>
        <input type="button" value="保存排序" onclick="saveOrder()" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select exam_paper_tid.id as autoid, exam_paper_tid.orderid, exam_paper_tid.points, math_question_lists.typesname, math_question_lists.question from exam_paper_tid inner join math_question_lists on math_question_lists.id=exam_paper_tid.tid where exam_paper_tid.sid=@activeid order by exam_paper_tid.orderid, exam_paper_tid.id">
        <SelectParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <table id="questions">
        <tr><th>题型</th><th>试题</th><th>分值</th><th></th></tr>
        <asp:Repeater ID="rpt" runat="server" DataSourceID="SqlDataSource1">
            <ItemTemplate><tr data-autoid="<%# Eval("autoid") %>"><td><%# Eval("typesname") %></td><td><%# Eval("question") %></td>
                <td><input type="text" value="<%# Eval("points") %>" onchange="act('points', <%# Eval("autoid") %>, '&text=' + encodeURIComponent(this.value))" /></td>
                <td><a href="javascript:void(0)" onclick="act('del', <%# Eval("autoid") %>, '')">删除</a></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>
    <script type="text/javascript">
        function act(t, autoid, more) {
            var x = new XMLHttpRequest();
            x.open('GET', 'Paper_Add_Question.aspx?t=' + t + '&autoid=' + autoid + more);
            x.onload = function () { location.reload(); };
            x.send();
        }
        function saveOrder() {
            var ids = [], rows = document.querySelectorAll('#questions tr[data-autoid]');
            for (var i = 0; i < rows.length; i++) ids.push(rows[i].getAttribute('data-autoid'));
            var x = new XMLHttpRequest();
            x.open('GET', 'Paper_Add_Question.aspx?t=order&uids=' + ids.join(','));
            x.send();
        }
    </script>
</asp:Content>
