<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_ExamPaper_Select_Edit" %>
<html>
<head><title>多选题</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>题型：</td><td><asp:Label ID="Label1" runat="server" /></td></tr>
  <tr><td>科目：</td><td><asp:DropDownList ID="Subject_Id" runat="server" /></td></tr>
  <tr><td>题目：</td><td><asp:TextBox ID="Content" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
    <a href="#" onclick="window.open('htmleditor.aspx')">编辑器</a></td></tr>
  <tr><td>选项数：</td><td><asp:DropDownList ID="DropAnswer" runat="server" AutoPostBack="true">
    <asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem>
    <asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList> (勾选正确答案)</td></tr>
  <tr><td>A：</td><td><asp:TextBox ID="SelA" runat="server" /><asp:CheckBox ID="AnswerA" runat="server" /></td></tr>
  <tr><td>B：</td><td><asp:TextBox ID="SelB" runat="server" /><asp:CheckBox ID="AnswerB" runat="server" /></td></tr>
  <tr><td>C：</td><td><asp:TextBox ID="SelC" runat="server" /><asp:CheckBox ID="AnswerC" runat="server" /></td></tr>
  <tr><td>D：</td><td><asp:TextBox ID="SelD" runat="server" /><asp:CheckBox ID="AnswerD" runat="server" /></td></tr>
  <tr id="TrE" runat="server" style="display:none"><td>E：</td><td><asp:TextBox ID="SelE" runat="server" /><asp:CheckBox ID="AnswerE" runat="server" /></td></tr>
  <tr id="TrF" runat="server" style="display:none"><td>F：</td><td><asp:TextBox ID="SelF" runat="server" /><asp:CheckBox ID="AnswerF" runat="server" /></td></tr>
  <tr id="TrG" runat="server" style="display:none"><td>G：</td><td><asp:TextBox ID="SelG" runat="server" /><asp:CheckBox ID="AnswerG" runat="server" /></td></tr>
  <tr id="TrH" runat="server" style="display:none"><td>H：</td><td><asp:TextBox ID="SelH" runat="server" /><asp:CheckBox ID="AnswerH" runat="server" /></td></tr>
  <tr id="TrI" runat="server" style="display:none"><td>I：</td><td><asp:TextBox ID="SelI" runat="server" /><asp:CheckBox ID="AnswerI" runat="server" /></td></tr>
  <tr id="TrJ" runat="server" style="display:none"><td>J：</td><td><asp:TextBox ID="SelJ" runat="server" /><asp:CheckBox ID="AnswerJ" runat="server" /></td></tr>
  <tr id="TrK" runat="server" style="display:none"><td>K：</td><td><asp:TextBox ID="SelK" runat="server" /><asp:CheckBox ID="AnswerK" runat="server" /></td></tr>
  <tr id="TrO" runat="server" style="display:none"><td>O：</td><td><asp:TextBox ID="SelO" runat="server" /><asp:CheckBox ID="AnswerO" runat="server" /></td></tr>
  <tr><td>分数：</td><td><asp:TextBox ID="txtScore" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtScore" ErrorMessage="请输入分数" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtScore" Operator="DataTypeCheck" Type="Integer" ErrorMessage="分数须为整数" /></td></tr>
  <tr><td>难度：</td><td><asp:DropDownList ID="DropDif" runat="server">
    <asp:ListItem Value="1">容易</asp:ListItem><asp:ListItem Value="2">中等</asp:ListItem><asp:ListItem Value="3">难</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" CausesValidation="false" />
    <asp:Button ID="ButClose" runat="server" Text="关闭" CausesValidation="false" Visible="false" /></td></tr>
</table>
</form>
</body>
</html>
