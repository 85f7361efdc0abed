<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.Paper_mgr" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>问卷管理</h3>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, title, adddate, ispublish, (select count(*) from survery_subjects where survery_subjects.activeid=survery_defineactive.id) as subjects from survery_defineactive order by id desc" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" DataKeyNames="id"
        OnRowDataBound="GridView1_RowDataBound" OnRowCommand="GridView1_RowCommand">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:BoundField DataField="subjects" HeaderText="题数" />
            <asp:BoundField DataField="adddate" HeaderText="创建时间" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:TemplateField HeaderText="发布">
                <ItemTemplate>
                    <asp:Button ID="btn_yes" runat="server" Text="发布" CommandName="publish1" CommandArgument='<%# Eval("id") %>' />
                    <asp:Button ID="btn_no" runat="server" Text="停用" CommandName="publish0" CommandArgument='<%# Eval("id") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:PlaceHolder ID="ph_changetitle" runat="server" />
                    <asp:PlaceHolder ID="ph_changeoption" runat="server">
                        <asp:HiddenField ID="hf_id" runat="server" Value='<%# Eval("id") %>' />
                        <asp:SqlDataSource ID="sds_subjects" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
                            SelectCommand="select autoid, id, subject from survery_subjects where activeid=@activeid order by id">
                            <SelectParameters><asp:ControlParameter Name="activeid" ControlID="hf_id" PropertyName="Value" Type="Int32" /></SelectParameters>
                        </asp:SqlDataSource>
                        <asp:Repeater ID="rpt_subjects" runat="server" DataSourceID="sds_subjects">
                            <ItemTemplate><span class="subject"><%# Eval("id") %>. <%# Eval("subject") %> <a href="javascript:void(0)" onclick="delSubject(<%# Eval("autoid") %>)">移除</a></span></ItemTemplate>
                        </asp:Repeater>
                    </asp:PlaceHolder>
                    <asp:PlaceHolder ID="ph_member" runat="server" />
                    <asp:PlaceHolder ID="ph_score" runat="server"><a href="../Admin/records.aspx">答卷</a></asp:PlaceHolder>
                    <asp:PlaceHolder ID="ph_copy" runat="server"><a href="javascript:void(0)" onclick="act('fz', <%# Eval("id") %>)">复制</a></asp:PlaceHolder>
                    <asp:Button ID="btn_del" runat="server" Text="删除" OnClientClick='<%# "act(\"del\", " + Eval("id") + ");return false;" %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <script type="text/javascript">
        function delSubject(autoid) {
            var x = new XMLHttpRequest();
            x.open('GET', 'ajax/del_subject.aspx?autoid=' + autoid);
            x.onload = function () { location.reload(); };
            x.send();
        }
        function act(t, id) {
            var x = new XMLHttpRequest();
            x.open('GET', '../Admin/ajax/paper_action.aspx?t=' + t + '&activeid=' + id);
            x.onload = function () { location.reload(); };
            x.send();
        }
    </script>
</asp:Content>
