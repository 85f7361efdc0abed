<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_ExamLisPatInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>病人详细信息</title>
</head>
<body>
<form id="mainForm" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <his:TitleTool ID="TitleTool1" runat="server" />
    <table>
        <tr><td>门诊号</td><td><asp:TextBox ID="txt_OutPNo" runat="server" /></td><td>住院号</td><td><asp:TextBox ID="txt_InPNo" runat="server" /></td>
            <td>英文名</td><td><asp:TextBox ID="txt_EnName" runat="server" /></td></tr>
        <tr><td>国籍</td><td><asp:DropDownList ID="ddl_Country" runat="server" /></td><td>籍贯</td><td><asp:DropDownList ID="ddl_Native" runat="server" /></td>
            <td>民族</td><td><asp:DropDownList ID="ddl_Nation" runat="server" /></td></tr>
        <tr><td>血型</td><td><asp:DropDownList ID="ddl_BloodType" runat="server">
                <asp:ListItem Value="">请选择</asp:ListItem><asp:ListItem>A</asp:ListItem><asp:ListItem>B</asp:ListItem><asp:ListItem>O</asp:ListItem><asp:ListItem>AB</asp:ListItem></asp:DropDownList></td>
            <td>Rh血型</td><td><asp:DropDownList ID="ddl_RhBloodType" runat="server">
                <asp:ListItem Value="">请选择</asp:ListItem><asp:ListItem Value="+">阳性</asp:ListItem><asp:ListItem Value="-">阴性</asp:ListItem></asp:DropDownList></td>
            <td>婚姻</td><td><asp:DropDownList ID="ddl_Marriage" runat="server">
                <asp:ListItem Value="">请选择</asp:ListItem><asp:ListItem>未婚</asp:ListItem><asp:ListItem>已婚</asp:ListItem><asp:ListItem>离异</asp:ListItem><asp:ListItem>丧偶</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>证件类别</td><td><asp:DropDownList ID="ddl_CertificateClass" runat="server" /></td><td>证件号</td><td><asp:TextBox ID="txt_CertificateNo" runat="server" /></td>
            <td>职业</td><td><asp:DropDownList ID="ddl_Occupation" runat="server" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="txt_Imp_person" runat="server" /></td><td>地址</td><td><asp:TextBox ID="txt_Address" runat="server" /></td>
            <td>邮编</td><td><asp:TextBox ID="txt_ZipCode" runat="server" /></td></tr>
        <tr><td>电子邮件</td><td><asp:TextBox ID="txt_Email" runat="server" /></td><td>手机</td><td><asp:TextBox ID="txt_MobilePhone" runat="server" /></td>
            <td>家庭电话</td><td><asp:TextBox ID="txt_HomePhone" runat="server" /></td></tr>
        <tr><td>单位电话</td><td><asp:TextBox ID="txt_BusinessPhone" runat="server" /></td><td>医保类别</td><td><asp:DropDownList ID="ddl_InsuranceType" runat="server" /></td>
            <td>医保号</td><td><asp:TextBox ID="txt_InsuranceID" runat="server" /></td></tr>
        <tr><td>传真</td><td><asp:TextBox ID="txt_Fax" runat="server" /></td><td>拼音码</td><td><asp:TextBox ID="txt_PhoneticCode" runat="server" /></td>
            <td>五笔码</td><td><asp:TextBox ID="txt_WangCode" runat="server" /></td></tr>
    </table>
    <input type="button" value="确定" onclick="savePatInfo()" /> <input type="button" value="关闭" onclick="window.close()" />
    <asp:HiddenField ID="hid_PatInfoFlag" runat="server" />
    <asp:HiddenField ID="hid_Temp" runat="server" />
</form>
<script type="text/javascript">
    // The 25 details, '|'-separated in the order the request page reads them, go back to it.
    var fields = ['txt_OutPNo', 'txt_InPNo', 'txt_EnName', 'ddl_Country', 'ddl_Native', 'ddl_Nation', 'ddl_BloodType', 'ddl_RhBloodType', 'ddl_Marriage',
        'ddl_CertificateClass', 'txt_CertificateNo', 'ddl_Occupation', 'txt_Imp_person', 'txt_Address', 'txt_ZipCode', 'txt_Email', 'txt_MobilePhone',
        'txt_HomePhone', 'txt_BusinessPhone', 'ddl_InsuranceType', 'txt_InsuranceID', 'txt_Fax', 'txt_PhoneticCode', 'txt_WangCode', 'hid_Temp'];
    function savePatInfo() {
        var v = fields.map(function (id) { return document.getElementById(id).value.replace(/[|,]/g, ' '); }).join('|');
        if (window.opener && window.opener.setPatInfo) window.opener.setPatInfo(v);
        window.close();
    }
</script>
</body>
</html>
