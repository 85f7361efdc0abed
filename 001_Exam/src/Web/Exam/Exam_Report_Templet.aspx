<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.Exam_Report_Templet" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>检查报告模板维护</title>
    <script type="text/javascript" src="Exam.js"></script>
    <script type="text/javascript">
        var page = Web.Exam.Exam_Report_Templet;
        function v(id) { return $id(id).value; }
        function classChanged(sub) {
            var s = $id('DDL_ExamSubClass'), r = page.Get_Get_G_B_Exam_SubClass(v('DDL_ExamClass'), v('Hidden_HospitalID')).value;
            s.options.length = 0; s.options.add(new Option('', ''));
            for (var i = 0; r && i < r.Rows.length; i++) s.options.add(new Option(r.Rows[i].ExamSubClass, r.Rows[i].ExamSubClass));
            s.value = sub || '';
        }
        // The bottom frame's clicked row: its cells fill the form and its key is kept for changing it.
        function pick(c) {
            $id('DDL_ExamClass').value = c[0]; classChanged(c[1]); $id('DDl_ReportSection').value = c[2];
            $id('Txt_TempletName').value = c[3]; $id('Txt_TempletDescription').value = c[4]; $id('Txt_TempletCode').value = c[5];
            $id('Txt_PhoneticCode').value = c[6]; $id('Txt_WangCode').value = c[7];
            $id('Hidden_ExamClass').value = c[0]; $id('Hidden_ExamSubClass').value = c[1]; $id('Hidden_ReportSection').value = c[2]; $id('Hidden_TempletName').value = c[3];
        }
        function bottom() { return $id('frmBottom').contentWindow; }
        function values() {
            return [v('DDL_ExamClass'), v('DDL_ExamSubClass'), v('DDl_ReportSection'), v('Txt_TempletName'), v('Txt_TempletDescription'), v('Txt_TempletCode'),
                v('Txt_PhoneticCode'), v('Txt_WangCode'), v('Hidden_HospitalID')];
        }
        function done(res, what) { if (res.error) alert(res.error); else { alert(what + (res.value ? '成功！' : '失败！')); if (res.value) bottom().location.reload(); } }
        function add() {
            if (v('DDL_ExamClass') == '-1' || v('Txt_TempletName') == '') { alert('请选择检查类别并填写模板名称！'); return; }
            done(page.Insert_Exam_Report_Templet.apply(null, values()), '添加');
        }
        function update() {
            if (v('Hidden_TempletName') == '') { alert('请先在下方选择一个模板！'); return; }
            done(page.Update_Exam_Report_Templet.apply(null, values().concat([v('Hidden_ExamClass'), v('Hidden_ExamSubClass'), v('Hidden_ReportSection'), v('Hidden_TempletName')])), '修改');
        }
        function del() {
            if (v('Hidden_TempletName') == '' || !confirm('确定删除该模板吗？')) return;
            done(bottom().Web.Exam.Exam_Report_Templet_Bottom.Delete_Exam_Report_Templet(v('Hidden_ExamClass'), v('Hidden_ExamSubClass'), v('Hidden_ReportSection'),
                v('Hidden_TempletName'), v('Hidden_HospitalID')), '删除');
        }
        // The bottom frame finds the templates by the class, subclass, part of the name and start of the phonetic code given.
        function find() {
            var d = bottom().document, f = { Hidden_ExamClass: v('DDL_ExamClass') == '-1' ? '' : v('DDL_ExamClass'), Hidden_ExamSubClass: v('DDL_ExamSubClass'),
                Hidden_TempletName: v('Txt_TempletName'), Hidden_PhoneticCode: v('Txt_PhoneticCode') };
            for (var k in f) d.getElementById(k).value = f[k];
            d.getElementById('Btn_Search').click();
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <his:TitleTool ID="TitleTool1" runat="server" />
    检查类别 <asp:DropDownList ID="DDL_ExamClass" runat="server" onchange="classChanged()" />
    子类别 <asp:DropDownList ID="DDL_ExamSubClass" runat="server"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList>
    段落 <asp:DropDownList ID="DDl_ReportSection" runat="server"><asp:ListItem>检查所见</asp:ListItem><asp:ListItem>检查印象</asp:ListItem><asp:ListItem>建议</asp:ListItem></asp:DropDownList>
    模板名称 <asp:TextBox ID="Txt_TempletName" runat="server" /> 编码 <asp:TextBox ID="Txt_TempletCode" runat="server" Width="60" />
    拼音码 <asp:TextBox ID="Txt_PhoneticCode" runat="server" Width="60" /> 五笔码 <asp:TextBox ID="Txt_WangCode" runat="server" Width="60" /><br />
    <asp:TextBox ID="Txt_TempletDescription" runat="server" TextMode="MultiLine" Rows="5" Columns="100" /><br />
    <input type="button" value="添加" onclick="add()" /> <input type="button" value="修改" onclick="update()" />
    <input type="button" value="删除" onclick="del()" /> <input type="button" value="查找" onclick="find()" />
    <asp:HiddenField ID="Hidden_HospitalID" runat="server" /><asp:HiddenField ID="Hidden_ExamClass" runat="server" /><asp:HiddenField ID="Hidden_ExamSubClass" runat="server" />
    <asp:HiddenField ID="Hidden_ReportSection" runat="server" /><asp:HiddenField ID="Hidden_TempletName" runat="server" />
    <iframe id="frmBottom" src="Exam_Report_Templet_Bottom.aspx" style="width:100%;height:400px" frameborder="0"></iframe>
</form>
</body>
</html>
