<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="exam.exam.score_list" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>考试成绩</h3>
    <p>试卷总分：<asp:Label ID="txt_totalscore" runat="server" />
        <a href="javascript:autoScore()">批阅全部未阅答卷</a> <asp:Button ID="btn" runat="server" Text="导出Excel" OnClick="btn_Click" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select exam_paper_users.displayname, exam_paper_users.dept, exam_answer.id, exam_answer.adddate, exam_answer.enddate, exam_answer.score1, exam_answer.score2, exam_answer.scorename, exam_answer.ispy, exam_answer.pyname from exam_paper_users left join exam_answer on exam_answer.activeid=exam_paper_users.sid and exam_answer.uid=exam_paper_users.uid where exam_paper_users.sid=@activeid order by exam_paper_users.uid, exam_answer.id">
        <SelectParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1" OnItemDataBound="ListView1_ItemDataBound">
        <LayoutTemplate><table><tr><th>考生</th><th>部门</th><th>考试时间</th><th>用时（分钟）</th><th>客观题</th><th>主观题</th><th>总分</th><th>等级</th><th>批阅人</th><th></th></tr>
            <tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("displayname") %></td><td><%# Eval("dept") %></td><td><%# GetExamDate(Eval("id"), Eval("adddate")) %></td>
            <td><%# GetTimeSpan(Eval("adddate").ToString(), Eval("enddate").ToString()) %></td><td><%# Eval("score1") %></td><td><%# Eval("score2") %></td>
            <td><%# GetScore(Eval("score1").ToString(), Eval("score2").ToString()) %></td><td><%# Eval("scorename") %></td><td><%# Eval("pyname") %></td>
            <td><%# Eval("id") is DBNull ? "" : "<a href=\"javascript:setScore(" + Eval("id") + "," + Eval("score1") + ")\">批阅</a> <a href=\"javascript:del(" + Eval("id") + ")\">删除</a>" %></td></tr></ItemTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
    <script>
        var total = document.getElementById("<%= txt_totalscore.ClientID %>").textContent;
        function go(q) { fetch("score_list.aspx?" + q).then(function () { location.reload(); }); }
        function del(id) { if (confirm("删除这份答卷？")) go("t=del&id=" + id); }
        function autoScore() { go("t=autoscore&id=<%= HttpUtility.JavaScriptStringEncode(Request["activeid"]) %>&totalscore=" + total); }
        function setScore(id, score1) {
            var score2 = prompt("主观题得分", "0");
            if (score2 != null) go("t=setscore&id=" + id + "&totalscore=" + total + "&score1=" + score1 + "&score2=" + encodeURIComponent(score2));
        }
    </script>
</asp:Content>
