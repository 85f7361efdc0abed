<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.admin.records" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>问卷记录</h3>
    <p>问卷 <asp:TextBox ID="txt_title" runat="server" /> 姓名 <asp:TextBox ID="txt_username" runat="server" />
        从 <asp:TextBox ID="txt_from" runat="server" /> 到 <asp:TextBox ID="txt_to" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="查询" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select survery_answer.id, survery_defineactive.title, survery_answer.username, survery_answer.truename, survery_answer.dept, survery_answer.score1, survery_answer.score2, survery_answer.adddate from survery_answer inner join survery_defineactive on survery_defineactive.id=survery_answer.activeid where survery_defineactive.title like '%' + @title + '%' and (isnull(survery_answer.username, '') like '%' + @username + '%' or isnull(survery_answer.truename, '') like '%' + @username + '%') and (@from = '' or survery_answer.adddate >= @from) and (@to = '' or survery_answer.adddate &lt; @to) order by survery_answer.id desc">
        <SelectParameters>
            <asp:ControlParameter Name="title" ControlID="txt_title" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="username" ControlID="txt_username" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="to" ControlID="txt_to" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th>问卷</th><th>姓名</th><th>部门</th><th>得分</th><th>时间</th><th></th></tr>
            <tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("title") %></td><td><%# Eval("truename") %>（<%# Eval("username") %>）</td><td><%# Eval("dept") %></td>
            <td><%# Eval("score1") %>+<%# Eval("score2") %></td><td><%# Eval("adddate") %></td>
            <td><a href="javascript:void(0)" onclick="del(<%# Eval("id") %>)">删除</a></td></tr></ItemTemplate>
        <EmptyDataTemplate><p>没有记录</p></EmptyDataTemplate>
    </asp:ListView>
    <script type="text/javascript">
        function del(id) {
            if (!confirm('确定删除？')) return;
            var x = new XMLHttpRequest();
            x.open('GET', 'records.aspx?t=del&id=' + id);
            x.onload = function () { location.reload(); };
            x.send();
        }
    </script>
</asp:Content>
