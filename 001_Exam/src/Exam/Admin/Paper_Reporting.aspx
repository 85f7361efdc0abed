<%@ Page Language="C#" MasterPageFile="Admin.Master" AutoEventWireup="true" Inherits="exam.Admin.Paper_Reporting" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="lbl_papername" runat="server" /> 成绩统计</h3>
    <table id="grades"><tr><th>优</th><th>良</th><th>中</th><th>差</th></tr>
        <tr><td><%= GetScoreByName("优") %></td><td><%= GetScoreByName("良") %></td><td><%= GetScoreByName("中") %></td><td><%= GetScoreByName("差") %></td></tr></table>
    <h4>前三名</h4>
    <table id="top"><tr><th>姓名</th><th>部门</th><th>得分</th></tr>
        <asp:Repeater ID="rpt_top" runat="server">
            <ItemTemplate><tr><td><%# Eval("displayname") %></td><td><%# Eval("dept") %></td><td><%# Eval("score") %></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>
    <div id="chart"></div>
    <script type="text/javascript">
        var x = new XMLHttpRequest();
        x.open('GET', 'rpt/rpt_paper.aspx?t=scorename&sid=<%= sid %>');
        x.onload = function () {
            var rows = JSON.parse(x.responseText), html = '';
            for (var i = 0; i < rows.length; i++) html += '<div>' + rows[i].name + '：' + rows[i].value + '</div>';
            document.getElementById('chart').innerHTML = html;
        };
        x.send();
    </script>
</asp:Content>
