<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.Pop_question" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>选择试题</h3>
    <p><asp:DropDownList ID="ddl_qtype" runat="server" /> <asp:DropDownList ID="ddl_source" runat="server" />
        年级 <asp:TextBox ID="txt_dept" runat="server" /> 关键字 <asp:TextBox ID="txt_key" runat="server" />
        <asp:Button ID="txt_search" runat="server" Text="查询" />
        <a href="Paper_Add_Question.aspx?activeid=<%= HttpUtility.UrlEncode(activeid) %>">返回试卷</a></p>
    <asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, typesname, question, score, source, grade from math_question_lists where typesname=@typesname and isnull(source, '')=@source and isnull(grade, '') like '%' + @grade + '%' and isnull(question, '') like '%' + @key + '%' order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="typesname" ControlID="ddl_qtype" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="source" ControlID="ddl_source" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="grade" ControlID="txt_dept" PropertyName="Text" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="gv" runat="server" DataSourceID="sds" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="typesname" HeaderText="题型" />
            <asp:BoundField DataField="question" HeaderText="试题" HtmlEncode="false" />
            <asp:BoundField DataField="score" HeaderText="分值" />
            <asp:TemplateField><ItemTemplate><a href="javascript:void(0)" onclick="add(<%# Eval("id") %>)">添加</a></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <script type="text/javascript">
        function add(id) {
            var x = new XMLHttpRequest();
            x.open('GET', 'Pop_question.aspx?t=add&activeid=<%= HttpUtility.UrlEncode(activeid) %>&id=' + id);
            x.onload = function () { alert('已添加'); };
            x.send();
        }
    </script>
</asp:Content>
