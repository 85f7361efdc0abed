<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_ApplyInfoDialog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>临床资料</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        function ok() {
            var ids = ['ddl_PatientSource', 'txt_OrganizationName', '', 'txt_SpecimenDate', 'txt_ClinicSYMP', 'txt_PHYSSIGN', 'txt_RELEVANTLis', 'txt_ClinicDiag', 'txt_RELEVANTDiag', 'txt_ReqMemo'], parts = [];
            for (var i = 0; i < ids.length; i++) parts.push(ids[i] == '' ? ($id('cb_ExamPosition').checked ? '1' : '0') : $id(ids[i]).value.replace(/@/g, ' '));
            if ($id('hid_Flag').value != 'Apply') window.returnValue = parts.join('@');
            window.close();
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table id="oTable" runat="server">
    <tr><td>病人来源</td><td><asp:DropDownList ID="ddl_PatientSource" runat="server"><asp:ListItem Value="">请选择</asp:ListItem><asp:ListItem Value="1">门诊</asp:ListItem>
        <asp:ListItem Value="2">住院</asp:ListItem><asp:ListItem Value="4">体检</asp:ListItem><asp:ListItem Value="6">外院</asp:ListItem></asp:DropDownList></td>
        <td>送检医院</td><td><asp:TextBox ID="txt_OrganizationName" runat="server" /></td></tr>
    <tr><td><asp:CheckBox ID="cb_ExamPosition" runat="server" Text="检查部位" /></td><td></td><td>送检日期</td><td><asp:TextBox ID="txt_SpecimenDate" runat="server" /></td></tr>
    </table>
    <table id="Table1" runat="server"><tr><td>临床资料</td></tr></table>
    <table>
    <tr><td>临床症状</td><td><asp:TextBox ID="txt_ClinicSYMP" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
    <tr><td>体征</td><td><asp:TextBox ID="txt_PHYSSIGN" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
    <tr><td>相关检查</td><td><asp:TextBox ID="txt_RELEVANTLis" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
    <tr><td>临床诊断</td><td><asp:TextBox ID="txt_ClinicDiag" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
    <tr><td>相关诊断</td><td><asp:TextBox ID="txt_RELEVANTDiag" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
    <tr><td>病史摘要</td><td><asp:TextBox ID="txt_ReqMemo" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
    </table>
    <input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" />
    <asp:HiddenField ID="hid_HospitalID" runat="server" /><asp:HiddenField ID="hid_Flag" runat="server" />
</form>
</body>
</html>
