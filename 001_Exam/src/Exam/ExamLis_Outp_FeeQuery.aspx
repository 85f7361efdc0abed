<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.ExamLis_Outp_FeeQuery" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>费用查询</title>
    <script type="text/javascript" src="../Web/Exam/Exam.js"></script>
    <script type="text/javascript">
        // Writes the listed bills to a file through the handler and downloads it.
        function exportExcel() {
            if ($id('hid_Sql').value == '') { alert('请先查询！'); return; }
            var r = postHandler('Exam_Disponse.ashx', { Flag: 1, TableName: '门诊费用查询' });
            if (r == '0') alert('导出失败！'); else location.href = r;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table>
        <tr>
            <td>收费日期</td><td><asp:TextBox ID="txt_BillDate_Start" runat="server" Width="90" /> 至 <asp:TextBox ID="txt_BillDate_End" runat="server" Width="90" /></td>
            <td id="td_Wardlabel" runat="server">开单科室</td>
            <td><asp:DropDownList ID="ddl_OrderDept" runat="server"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList></td>
            <td>病人ID</td><td><asp:TextBox ID="txt_PatientID" runat="server" Width="90" /></td>
            <td>姓名</td><td><asp:TextBox ID="txt_PatientName" runat="server" Width="90" /></td>
        </tr>
        <tr>
            <td>项目类别</td><td><asp:DropDownList ID="drop_PriceClass" runat="server" /></td>
            <td>项目</td><td><asp:TextBox ID="txt_PriceName" runat="server" Width="120" onchange="if (this.value == '') $id('h_PriceCode').value = '';" />
                <ajaxToolkit:AutoCompleteExtender ID="acName" runat="server" TargetControlID="txt_PriceName" /></td>
            <td colspan="4"><asp:LinkButton ID="lb_Search" runat="server" Text="查询" OnClick="lb_Search_Click" /> <a href="javascript:exportExcel()">导出</a></td>
        </tr>
    </table>
    <yyc:SmartGridView ID="gridview1" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20" OnPageIndexChanging="gridview1_PageIndexChanging" />
    <asp:Literal ID="Literal1" runat="server" />
    <asp:HiddenField ID="h_PriceCode" runat="server" />
    <asp:HiddenField ID="txt_Spec" runat="server" />
    <asp:HiddenField ID="txt_Unit" runat="server" />
    <asp:HiddenField ID="hid_Url" runat="server" />
    <asp:HiddenField ID="hid_Sql" runat="server" />
</form>
</body>
</html>
