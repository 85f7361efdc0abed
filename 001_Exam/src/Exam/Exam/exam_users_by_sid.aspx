<%@ Page Language="C#" MasterPageFile="Layui.Master" AutoEventWireup="true" Inherits="exam.exam.exam_users_by_sid" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>考生名单（<asp:Label ID="lbl_count" runat="server" /> 人）</h3>
    <p><asp:TextBox ID="txt_key" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="查询" />
        <a href="exam_users_add_std.aspx?sid=<%= HttpUtility.UrlEncode(Request["sid"]) %>">添加考生</a></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelected="SqlDataSource1_Selected"
        SelectCommand="select uid, sid, username, displayname, dept from exam_paper_users where sid=@sid and (username like '%' + @key + '%' or displayname like '%' + @key + '%') order by uid">
        <SelectParameters>
            <asp:QueryStringParameter Name="sid" QueryStringField="sid" Type="Int32" />
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_member" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th>用户名</th><th>姓名</th><th>部门</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# Eval("username") %></td><td><%# Eval("displayname") %></td><td><%# Eval("dept") %></td>
            <td><a href="javascript:del(<%# Eval("uid") %>,<%# Eval("sid") %>)">移除</a></td></tr></ItemTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_member" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
    <script>function del(uid, sid) { fetch("exam_users_by_sid.aspx?t=del&uid=" + uid + "&sid=" + sid).then(function () { location.reload(); }); }</script>
</asp:Content>
