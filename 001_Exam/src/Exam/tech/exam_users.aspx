<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.exam_users" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>考生</h3>
    <p><asp:TextBox ID="txt_key" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="查询" />
        共 <asp:Label ID="lbl_total" runat="server" /> 人
        <input type="hidden" name="hf_ids" id="hf_ids" />
        <asp:LinkButton ID="lb_delete" runat="server" Text="删除选中" OnClick="lb_delete_Click" OnClientClick="return pick();" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, username, staffcode, dept from exam_users where isnull(username, '') like '%' + @key + '%' or isnull(staffcode, '') like '%' + @key + '%' order by id desc"
        OnSelecting="SqlDataSource1_Selecting" OnSelected="SqlDataSource1_Selected">
        <SelectParameters><asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" ConvertEmptyStringToNull="false" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
        <Columns>
            <asp:TemplateField><ItemTemplate><input type="checkbox" class="uid" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="username" HeaderText="姓名" />
            <asp:BoundField DataField="staffcode" HeaderText="员工号" />
            <asp:BoundField DataField="dept" HeaderText="部门" />
        </Columns>
    </asp:GridView>
    <h4>添加考生</h4>
    <table id="Table1" runat="server">
        <tr><th>姓名</th><th>员工号</th><th>部门</th><th>密码</th></tr>
    </table>
    <p><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></p>
    <script type="text/javascript">
        function pick() {
            document.getElementById('hf_ids').value = [].map.call(document.querySelectorAll('.uid:checked'), function (c) { return c.value; }).join(',');
            return confirm('确定删除？');
        }
    </script>
</asp:Content>
