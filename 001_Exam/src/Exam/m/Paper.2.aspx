<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.Paper" %>
<%-- The survey-table version of the mobile paper (Paper.2.aspx.cs); paper.aspx, the exam-table version, holds the name Paper.aspx. --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>问卷考试</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hf_newid" runat="server" />
        <p>问卷考试 <%= activeid %>，答卷 <%= newid %>，截止 <%= during %></p>
        <p><a href="../my/Doing.aspx?activeid=<%= activeid %>">答题</a> <a href="default.aspx">返回</a></p>
    </form>
</body>
</html>
