<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="ServiceDesk.Admin.UserLists" Title="用户" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script>
        // The ids of the ticked rows go to hf_ids; the box in the header ticks them all.
        function chkAll() {
            var all = document.getElementById("cb_all"), boxes = document.getElementsByName("cb_id");
            if (all) all.onclick = function () { for (var i = 0; i < boxes.length; i++) boxes[i].checked = all.checked; reRender(); };
            for (var i = 0; i < boxes.length; i++) boxes[i].onclick = reRender;
        }
        function reRender() {
            var ids = [], boxes = document.getElementsByName("cb_id");
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
            document.getElementById("hf_ids").value = ids.join(",");
        }
        // The user form opens in a layer popup where layer.js is loaded, else in the page itself.
        function fixPop() {
            var links = document.getElementsByClassName("pop");
            for (var i = 0; i < links.length; i++) links[i].onclick = function () {
                if (!window.layer) return true;
                layer.open({ type: 2, area: ["700px", "90%"], content: this.href }); return false;
            };
        }
        window.onload = function () { chkAll(); reRender(); fixPop(); };
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <input type="hidden" id="hf_ids" name="hf_ids" />
    <asp:UpdatePanel ID="pn1" runat="server">
        <ContentTemplate>
            编号 <asp:TextBox ID="txt_id" runat="server" />
            用户名 <asp:TextBox ID="txt_username" runat="server" />
            电话 <asp:TextBox ID="txt_tel" runat="server" />
            邮件 <asp:TextBox ID="txt_email" runat="server" />
            部门 <asp:DropDownList ID="ddl_dept" runat="server" />
            <asp:LinkButton ID="lb_search" runat="server" Text="查询" />
            <a class="pop" href="UserEditUser.aspx">添加用户</a>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" OnClientClick="reRender();" />
            共 <asp:Label ID="lbl_total" runat="server" /> 个用户
            <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="uid">
                <LayoutTemplate>
                    <table>
                        <tr><th><input type="checkbox" id="cb_all" /></th><th>编号</th><th>用户名</th><th>显示名</th><th>部门</th><th>电话</th><th>邮件</th></tr>
                        <tr id="itemPlaceholder" runat="server" />
                    </table>
                </LayoutTemplate>
                <ItemTemplate>
                    <tr><td><input type="checkbox" name="cb_id" value="<%# Eval("uid") %>" /></td><td><%# Eval("uid") %></td>
                        <td><a class="pop" href="UserEditUser.aspx?id=<%# Eval("uid") %>"><%# Eval("username") %></a></td>
                        <td><%# Eval("displayname") %></td><td><%# Eval("department") %></td><td><%# Eval("tel") %></td><td><%# Eval("email") %></td></tr>
                </ItemTemplate>
            </asp:ListView>
            <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
                <Fields><asp:NumericPagerField /></Fields>
            </asp:DataPager>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelected="SqlDataSource1_Selected"
        CancelSelectOnNullParameter="false"
        SelectCommand="select uid, username, displayname, department, tel, email from users_users where (@id is null or uid=@id) and (@username is null or username like '%'+@username+'%') and (@tel is null or tel like '%'+@tel+'%') and (@email is null or email like '%'+@email+'%') and (@dept is null or department=@dept) order by uid">
        <SelectParameters>
            <asp:ControlParameter Name="id" ControlID="txt_id" PropertyName="Text" Type="Int32" ConvertEmptyStringToNull="true" />
            <asp:ControlParameter Name="username" ControlID="txt_username" PropertyName="Text" ConvertEmptyStringToNull="true" />
            <asp:ControlParameter Name="tel" ControlID="txt_tel" PropertyName="Text" ConvertEmptyStringToNull="true" />
            <asp:ControlParameter Name="email" ControlID="txt_email" PropertyName="Text" ConvertEmptyStringToNull="true" />
            <asp:ControlParameter Name="dept" ControlID="ddl_dept" PropertyName="SelectedValue" ConvertEmptyStringToNull="true" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
