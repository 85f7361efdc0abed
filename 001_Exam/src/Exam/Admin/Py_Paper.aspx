<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.Admin.Py_Paper" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>批阅</h3>
    <p>试卷 <asp:TextBox ID="txt_title" runat="server" /> 考生 <asp:TextBox ID="txt_username" runat="server" />
        <asp:DropDownList ID="ddl_py" runat="server">
            <asp:ListItem Value="" Text="全部" /><asp:ListItem Value="0" Text="未批阅" /><asp:ListItem Value="1" Text="已批阅" />
        </asp:DropDownList>
        从 <asp:TextBox ID="txt_from" runat="server" /> 到 <asp:TextBox ID="txt_to" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="查询" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, activeid, papername, username, displayname, dept, adddate, enddate, score1, score2, ispy, pyname from exam_answer where answer is not null and isnull(papername, '') like '%' + @title + '%' and (isnull(username, '') like '%' + @username + '%' or isnull(displayname, '') like '%' + @username + '%') and (@ispy = '' or ispy = @ispy) and (@from = '' or adddate >= @from) and (@to = '' or adddate &lt; @to) order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="title" ControlID="txt_title" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="username" ControlID="txt_username" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="ispy" ControlID="ddl_py" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="to" ControlID="txt_to" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th>试卷</th><th>考生</th><th>部门</th><th>交卷时间</th><th>用时（分钟）</th><th>得分</th><th>批阅</th><th></th></tr>
            <tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("papername") %></td><td><%# Eval("displayname") %>（<%# Eval("username") %>）</td><td><%# Eval("dept") %></td>
            <td><%# Eval("enddate") %></td><td><%# GetTimeSpan(Eval("adddate").ToString(), Eval("enddate").ToString()) %></td>
            <td><%# GetScore(Eval("score1").ToString(), Eval("score2").ToString()) %></td><td><%# Eval("ispy").ToString() == "1" ? "已批阅 " + Eval("pyname") : "未批阅" %></td>
            <td><a href="../Exam/score_list.aspx?activeid=<%# Eval("activeid") %>">批阅</a> <a href="javascript:void(0)" onclick="del(<%# Eval("id") %>)">删除</a></td></tr></ItemTemplate>
        <EmptyDataTemplate><p>没有答卷</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <script type="text/javascript">
        function del(id) {
            if (!confirm('确定删除？')) return;
            var x = new XMLHttpRequest();
            x.open('GET', 'Py_Paper.aspx?t=del&id=' + id);
            x.onload = function () { location.reload(); };
            x.send();
        }
    </script>
</asp:Content>
