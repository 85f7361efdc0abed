<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="exam.exam.exam_users_add_std" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    姓名 <asp:TextBox ID="txt_username" runat="server" /> 部门 <asp:TextBox ID="txt_dept" runat="server" />
    <asp:Button ID="btn_search" runat="server" Text="查询" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select uid, username, displayname, department from users_users where displayname like '%' + @displayname + '%' and department like '%' + @department + '%' order by uid">
        <SelectParameters>
            <asp:ControlParameter Name="displayname" ControlID="txt_username" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="department" ControlID="txt_dept" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th>用户名</th><th>姓名</th><th>部门</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("username") %></td><td><%# Eval("displayname") %></td><td><%# Eval("department") %></td>
            <td><a href="exam_users_add_std.aspx?t=add&amp;sid=<%# HttpUtility.UrlEncode(Request["sid"]) %>&amp;uid=<%# Eval("uid") %>">加入考生</a></td></tr></ItemTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
