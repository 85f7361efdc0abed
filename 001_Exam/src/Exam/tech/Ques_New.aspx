<%@ Page Language="C#" MasterPageFile="~/Exam/Exam/Layui.Master" AutoEventWireup="true" Inherits="exam.tech.Ques_New" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:PlaceHolder ID="ph_add" runat="server"><h3>添加试题</h3></asp:PlaceHolder>
    <asp:PlaceHolder ID="ph_edit" runat="server"><h3>修改试题</h3></asp:PlaceHolder>
    <p>题型 <asp:DropDownList ID="ddl_qtype" runat="server" />
        每行选项 <asp:DropDownList ID="ddl_col" runat="server">
            <asp:ListItem Value="1" /><asp:ListItem Value="2" /><asp:ListItem Value="3" /><asp:ListItem Value="4" />
        </asp:DropDownList>
        分值 <asp:TextBox ID="txt_score" runat="server" /></p>
    <p>年份 <asp:DropDownList ID="ddl_year" runat="server" /> 来源 <asp:DropDownList ID="ddl_source" runat="server" />
        难度 <asp:DropDownList ID="ddl_hard" runat="server" /> 地区 <asp:DropDownList ID="ddl_province" runat="server" />
        年级 <asp:DropDownList ID="ddl_grade" runat="server" /></p>
    <p>试卷 <asp:TextBox ID="txt_papername" runat="server" /> 标签 <asp:TextBox ID="txt_tags" runat="server" />
        视频 <asp:TextBox ID="txt_videoname" runat="server" /> <asp:TextBox ID="txt_videopath" runat="server" /></p>
    <p>分类 <span id="cats"><asp:Literal ID="lt_cat" runat="server" /></span>
        <input type="text" id="new_catid" size="4" /> <input type="button" value="添加分类" onclick="add2()" /></p>
    <p>试题<br /><textarea id="txt_question" runat="server" rows="4" cols="60"></textarea></p>
    <p>A <textarea id="txt_option1" runat="server" rows="1" cols="50"></textarea> B <textarea id="txt_option2" runat="server" rows="1" cols="50"></textarea></p>
    <p>C <textarea id="txt_option3" runat="server" rows="1" cols="50"></textarea> D <textarea id="txt_option4" runat="server" rows="1" cols="50"></textarea></p>
    <p>E <textarea id="txt_option5" runat="server" rows="1" cols="50"></textarea> F <textarea id="txt_option6" runat="server" rows="1" cols="50"></textarea></p>
    <p>答案<br /><textarea id="txt_answer" runat="server" rows="2" cols="60"></textarea></p>
    <p>解析<br /><textarea id="txt_analyse" runat="server" rows="3" cols="60"></textarea></p>
    <p><input type="button" value="保存" onclick="save()" /> <span id="msg"></span></p>
    <script type="text/javascript">
        function val(id) { return document.getElementById(id).value; }
        function del2(a) { a.parentNode.removeChild(a); }
        function add2() {
            var a = document.createElement('a');
            a.href = '###'; a.className = 'catid'; a.setAttribute('data-catid', val('new_catid'));
            a.onclick = function () { del2(a); }; a.innerHTML = val('new_catid') + ' (x)';
            document.getElementById('cats').appendChild(a);
        }
        function save() {
            var f = { id: '<%= id %>', guid: '<%= _guid %>', typesname: val('<%= ddl_qtype.ClientID %>'), col: val('<%= ddl_col.ClientID %>'),
                score: val('<%= txt_score.ClientID %>'), year: val('<%= ddl_year.ClientID %>'), source: val('<%= ddl_source.ClientID %>'),
                hard: val('<%= ddl_hard.ClientID %>'), province: val('<%= ddl_province.ClientID %>'), grade: val('<%= ddl_grade.ClientID %>'),
                papername: val('<%= txt_papername.ClientID %>'), tags: val('<%= txt_tags.ClientID %>'), videoname: val('<%= txt_videoname.ClientID %>'),
                videopath: val('<%= txt_videopath.ClientID %>'), question: val('<%= txt_question.ClientID %>'), opta: val('<%= txt_option1.ClientID %>'),
                optb: val('<%= txt_option2.ClientID %>'), optc: val('<%= txt_option3.ClientID %>'), optd: val('<%= txt_option4.ClientID %>'),
                opte: val('<%= txt_option5.ClientID %>'), optf: val('<%= txt_option6.ClientID %>'), answer: val('<%= txt_answer.ClientID %>'),
                analyse: val('<%= txt_analyse.ClientID %>'), catids: [].map.call(document.querySelectorAll('#cats .catid'), function (a) { return a.getAttribute('data-catid'); }).join(',') };
            var body = [];
            for (var k in f) body.push(k + '=' + encodeURIComponent(f[k]));
            var x = new XMLHttpRequest();
            x.open('POST', 'ajax/ques_save.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { document.getElementById('msg').innerHTML = x.responseText == '-1' ? '请登录后添加试题' : '已保存'; };
            x.send(body.join('&'));
        }
    </script>
</asp:Content>
