<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.addtopaper" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>加入问卷</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnPageIndexChanging="gv_list_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="title" HeaderText="问卷" />
                <asp:BoundField DataField="adddate" HeaderText="创建时间" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:TemplateField><ItemTemplate><a href="javascript:void(0)" onclick="add(<%# Eval("id") %>)">加入</a></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </form>
    <script type="text/javascript">
        function add(activeid) {
            var x = new XMLHttpRequest();
            x.open('GET', 'ajax/add_subject.aspx?id=<%= HttpUtility.UrlEncode(tid) %>&activeid=' + activeid);
            x.onload = function () { alert('已加入'); };
            x.send();
        }
    </script>
</body>
</html>
