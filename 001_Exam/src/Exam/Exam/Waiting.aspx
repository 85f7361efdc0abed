<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="exam.exam.Waiting" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>待考试卷</h3>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate><table><tr><th>试卷</th><th>时长（分钟）</th><th>可考次数</th><th>已考次数</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("title") %></td><td><%# Eval("during") %></td><td><%# Eval("times") %></td><td><%# GetCount(Eval("id").ToString()) %></td>
            <td><a href="Paper.aspx?activeid=<%# Eval("id") %>">开始考试</a></td></tr></ItemTemplate>
        <EmptyDataTemplate><p>没有待考的试卷</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
