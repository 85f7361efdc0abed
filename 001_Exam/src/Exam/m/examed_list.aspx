<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.examed_list" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>已考试卷</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
            SelectCommand="select id, activeid, papername, adddate, score1+score2 as score, scorename from exam_answer where uid=@uid and answer is not null order by id desc">
            <SelectParameters><asp:SessionParameter Name="uid" SessionField="SessionMyID" Type="Int32" DefaultValue="0" /></SelectParameters>
        </asp:SqlDataSource>
        <asp:ListView ID="ListView1" runat="server" DataSourceID="sds">
            <LayoutTemplate><table><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><%# Eval("papername") %></td><td><%# DtHelper.GetDayTime(Eval("adddate").ToString()) %></td><td><%# Eval("score") %>分</td><td><%# Eval("scorename") %></td>
                <td><a href="../Exam/ViewPaper.aspx?activeid=<%# Eval("activeid") %>&amp;id=<%# Eval("id") %>">查看</a></td></tr></ItemTemplate>
        </asp:ListView>
        <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
        <p><a href="default.aspx">返回</a></p>
    </form>
</body>
</html>
