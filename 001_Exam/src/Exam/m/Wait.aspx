<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.Wait" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>待考试卷</title>
</head>
<body>
    <asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select exam_paper.id, exam_paper.title, exam_paper.during, exam_paper.times from exam_paper inner join exam_paper_users on exam_paper_users.sid=exam_paper.id where exam_paper_users.uid=@uid and exam_paper.ispublish=1 and (exam_paper.times=0 or exam_paper.times>(select count(*) from exam_answer where exam_answer.uid=@uid and exam_answer.activeid=exam_paper.id)) order by exam_paper.id desc">
        <SelectParameters><asp:SessionParameter Name="uid" SessionField="SessionMyID" Type="Int32" DefaultValue="0" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:Repeater ID="rpt" runat="server" DataSourceID="sds">
        <HeaderTemplate><table></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("title") %></td><td><%# Eval("during") %>分钟</td><td><a href="paper.aspx?activeid=<%# Eval("id") %>">开始考试</a></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <p><a href="default.aspx">返回</a></p>
</body>
</html>
