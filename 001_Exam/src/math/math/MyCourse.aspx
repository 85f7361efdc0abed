<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.MyCourse" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>我的课程</title></head>
<body>
    <form id="form1" runat="server">
        <p>课程 <asp:TextBox ID="txt_catname" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请填写课程" ValidationGroup="add" />
            <asp:Button ID="btn_save" runat="server" Text="添加" OnClick="btn_save_Click" ValidationGroup="add" /></p>
        <asp:ListView ID="lv_lists" runat="server" DataKeyNames="id" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging1"
            OnItemCommand="lv_lists_ItemCommand" OnItemEditing="lv_lists_ItemEditing" OnItemCanceling="lv_lists_ItemCanceling"
            OnItemUpdating="lv_lists_ItemUpdating" OnItemDeleting="lv_lists_ItemDeleting">
            <LayoutTemplate>
                <table>
                    <tr><th>编号</th><th>课程</th><th></th></tr>
                    <tr id="itemPlaceholder" runat="server" />
                </table>
            </LayoutTemplate>
            <ItemTemplate>
                <tr><td><%# Eval("id") %></td><td><%# Eval("coursename") %></td>
                    <td><asp:LinkButton ID="lb_edit" runat="server" CommandName="Edit" Text="编辑" />
                        <asp:LinkButton ID="lb_del" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除这门课程？');" /></td></tr>
            </ItemTemplate>
            <EditItemTemplate><tr><td><asp:TextBox ID="txt_coursename" runat="server" Text='<%# Eval("coursename") %>' /></td>
                    <td><asp:LinkButton ID="lb_update" runat="server" CommandName="Update" Text="保存" />
                        <asp:LinkButton ID="lb_cancel" runat="server" CommandName="Cancel" Text="取消" /></td></tr>
            </EditItemTemplate>
        </asp:ListView>
        <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="10">
            <Fields><asp:NextPreviousPagerField ShowFirstPageButton="true" ShowLastPageButton="true" /></Fields>
        </asp:DataPager>
    </form>
</body>
</html>
