<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.ExamLis_FeeAffirm_Index" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>费用确认</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        function search() {
            var q = ['OrderDept', $id('ddl_OrderDept').value, 'BillDate_Start', $id('txt_BillDate_Start').value, 'BillDate_End', $id('txt_BillDate_End').value,
                'PatientID', $id('txt_PatientID').value, 'AdmissionID', '', 'PatientName', $id('txt_PatientName').value], a = [];
            for (var i = 0; i < q.length; i += 2) a.push(q[i] + '=' + encodeURIComponent(q[i + 1]));
            $id('left').src = 'ExamLis_FeeAffirm_Left.aspx?' + a.join('&');
            $id('right').src = 'about:blank';
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table>
        <tr>
            <td>计费日期</td><td><asp:TextBox ID="txt_BillDate_Start" runat="server" Width="90" /> 至 <asp:TextBox ID="txt_BillDate_End" runat="server" Width="90" /></td>
            <td id="td_Wardlabel" runat="server">开单科室</td>
            <td><asp:DropDownList ID="ddl_OrderDept" runat="server"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList></td>
            <td>病人ID</td><td><asp:TextBox ID="txt_PatientID" runat="server" Width="90" /></td>
            <td>姓名</td><td><asp:TextBox ID="txt_PatientName" runat="server" Width="90" /></td>
            <td><a href="javascript:search()">查询</a></td>
        </tr>
    </table>
    <iframe id="left" name="left" style="width:35%;height:500px" frameborder="1"></iframe>
    <iframe id="right" name="right" style="width:63%;height:500px" frameborder="1"></iframe>
</form>
</body>
</html>
