<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="ServiceDesk.Admin.UserDept" Title="部门" %>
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
        window.onload = function () { chkAll(); reRender(); };
    </script>
</asp:Content>

<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <input type="hidden" id="hf_ids" name="hf_ids" />
    <asp:UpdatePanel ID="pnl1" runat="server">
        <ContentTemplate>
            部门 <asp:TextBox ID="txt_catname" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请填写部门" ValidationGroup="add" />
            排序 <asp:TextBox ID="txt_orderid" runat="server" Text="0" />
            <asp:Button ID="btn_save" runat="server" Text="添加" OnClick="btn_save_Click" ValidationGroup="add" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="pnl2" runat="server">
        <ContentTemplate>
            <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" OnClientClick="reRender();" />
            <asp:LinkButton ID="lb_update_order" runat="server" Text="更新排序" OnClick="lb_update_order_Click" />
            <asp:ListView ID="lv_lists" runat="server" DataSourceID="sds" DataKeyNames="id">
                <LayoutTemplate>
                    <table>
                        <tr><th><input type="checkbox" id="cb_all" /></th><th>部门</th><th>排序</th></tr>
                        <tr id="itemPlaceholder" runat="server" />
                    </table>
                </LayoutTemplate>
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /><asp:HiddenField ID="hf_id" runat="server" Value='<%# Eval("id") %>' /></td>
                        <td><%# Eval("catname") %></td>
                        <td><asp:TextBox ID="txt_orderid" runat="server" Text='<%# Eval("orderid") %>' /></td>
                    </tr>
                </ItemTemplate>
            </asp:ListView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, catname, orderid from users_dept order by orderid, id" />
</asp:Content>
