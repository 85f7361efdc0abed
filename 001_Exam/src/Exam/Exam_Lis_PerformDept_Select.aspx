<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.Exam_Lis_PerformDept_Select" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>选择执行科室</title>
    <script type="text/javascript">
        // Hands the checked departments (codes and names, comma separated) to the setting form that opened this window.
        function choose() {
            var ids = [], names = [], l = document.getElementsByName('dept');
            for (var i = 0; i < l.length; i++) if (l[i].checked) { ids.push(l[i].value); names.push(l[i].getAttribute('title')); }
            var d = window.opener.document;
            d.getElementById('Hid_DeptID').value = ids.join(','); d.getElementById('txt_DeptCode').value = names.join(',');
            window.close();
        }
        window.onload = function () {
            var chosen = ',' + window.opener.document.getElementById('Hid_DeptID').value + ',', l = document.getElementsByName('dept');
            for (var i = 0; i < l.length; i++) l[i].checked = chosen.indexOf(',' + l[i].value + ',') >= 0;
        };
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="Lb_DeptName" runat="server" Text="请选择执行科室：" />
    <asp:Repeater ID="Repeater_Worker" runat="server">
        <ItemTemplate><div><label><input type="checkbox" name="dept" value='<%# Eval("DeptID") %>' title='<%# Eval("DeptName") %>' /> <%# Eval("DeptID") %> <%# Eval("DeptName") %></label></div></ItemTemplate>
    </asp:Repeater>
    <asp:HiddenField ID="Hidden_DeptID" runat="server" />
    <input type="button" value="确定" onclick="choose()" />
</form>
</body>
</html>
