<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.Admin.Exam_kpi" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>阅卷统计</h3>
    <p>年份 <asp:DropDownList ID="ddl_year" runat="server" onchange="location.href='?year=' + this.value" /></p>
    <asp:ListView ID="lv" runat="server">
        <LayoutTemplate><table><tr><th>已批阅的考生</th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("name") %></td></tr></ItemTemplate>
        <EmptyDataTemplate><p>没有记录</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
