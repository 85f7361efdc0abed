<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="exam.exam.Examed" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>已考试卷</h3>
    <asp:ListView ID="ListView1" runat="server">
        <LayoutTemplate><table><tr><th>试卷</th><th>考试时间</th><th>得分</th><th>等级</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("papername") %></td><td><%# DtHelper.GetDayTime(Eval("adddate").ToString()) %></td><td><%# Eval("score") %></td><td><%# Eval("scorename") %></td>
            <td><a href="ViewPaper.aspx?activeid=<%# Eval("activeid") %>&amp;id=<%# Eval("id") %>">查看</a></td></tr></ItemTemplate>
        <EmptyDataTemplate><p>没有已考的试卷</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
