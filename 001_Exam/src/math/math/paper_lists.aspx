<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.Paper_Lists" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>试卷</title>
    <script>
        // The row actions call this page with t=setispublish|daluan|del|fz|del_user, then reload the list.
        function act(q, ask) {
            if (ask && !confirm(ask)) return false;
            var x = new XMLHttpRequest(); x.open("GET", "paper_lists.aspx?" + q);
            x.onload = function () { location.reload(); }; x.send(); return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p>试卷 <asp:TextBox ID="txt_papername" runat="server" /> 出卷人 <asp:TextBox ID="txt_username" runat="server" />
            <asp:Button ID="btn_search" runat="server" Text="查询" /> 共 <asp:Label ID="lbl_total" runat="server" /> 份</p>
        <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id">
            <LayoutTemplate>
                <table>
                    <tr><th>编号</th><th>试卷</th><th>出卷人</th><th>状态</th><th>乱序</th><th></th></tr>
                    <tr id="itemPlaceholder" runat="server" />
                </table>
            </LayoutTemplate>
            <ItemTemplate>
                <tr><td><%# Eval("id") %></td><td><%# Eval("title") %></td><td><%# Eval("username") %></td>
                    <td><%# GetStat(Eval("ispublish"), Eval("begintime"), Eval("endtime")) %>
                        <a href="#" onclick="return act('t=setispublish&id=<%# Eval("id") %>&ispublish=<%# Eval("ispublish").ToString() == "1" ? 0 : 1 %>')">启用/停用</a></td>
                    <td><a href="#" onclick="return act('t=daluan&id=<%# Eval("id") %>&isdaluan=<%# Eval("isdaluan").ToString() == "1" ? 0 : 1 %>')"><%# Eval("isdaluan").ToString() == "1" ? "是" : "否" %></a></td>
                    <td><a href="#" onclick="return act('t=fz&activeid=<%# Eval("id") %>')">复制</a>
                        <a href="#" onclick="return act('t=del&activeid=<%# Eval("id") %>', '删除这份试卷？')">删除</a></td></tr>
            </ItemTemplate>
        </asp:ListView>
        <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
            <Fields><asp:NumericPagerField /></Fields>
        </asp:DataPager>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelected="SqlDataSource1_Selected"
            CancelSelectOnNullParameter="false"
            SelectCommand="select id, title, username, ispublish, isdaluan, begintime, endtime from exam_paper where (@title is null or title like '%'+@title+'%') and (@username is null or username like '%'+@username+'%') order by id desc">
            <SelectParameters>
                <asp:ControlParameter Name="title" ControlID="txt_papername" PropertyName="Text" ConvertEmptyStringToNull="true" />
                <asp:ControlParameter Name="username" ControlID="txt_username" PropertyName="Text" ConvertEmptyStringToNull="true" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
