<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_ExamPaper_Single_Select_Edit" %>
<html>
<head><title>单选题</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
  <tr><td>题型：</td><td><asp:Label ID="Label1" runat="server" /><asp:Label ID="Label2" runat="server" Visible="false" /></td></tr>
  <tr><td>科目：</td><td><asp:DropDownList ID="Subject_Id" runat="server" /></td></tr>
  <tr><td>题目：</td><td><asp:TextBox ID="Content" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
    <a href="#" onclick="window.open('htmleditor.aspx')">编辑器</a></td></tr>
  <tr id="TrSel" runat="server"><td>选项数：</td><td><asp:DropDownList ID="DropSel" runat="server" AutoPostBack="true">
    <asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem Selected="true">4</asp:ListItem><asp:ListItem>5</asp:ListItem>
    <asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>A：</td><td><asp:TextBox ID="SelA" runat="server" /></td></tr>
  <tr><td>B：</td><td><asp:TextBox ID="SelB" runat="server" /></td></tr>
  <tr id="TrC" runat="server"><td>C：</td><td><asp:TextBox ID="SelC" runat="server" /></td></tr>
  <tr id="TrD" runat="server"><td>D：</td><td><asp:TextBox ID="SelD" runat="server" /></td></tr>
  <tr id="TrE" runat="server"><td>E：</td><td><asp:TextBox ID="SelE" runat="server" /></td></tr>
  <tr id="TrF" runat="server"><td>F：</td><td><asp:TextBox ID="SelF" runat="server" /></td></tr>
  <tr id="TrG" runat="server"><td>G：</td><td><asp:TextBox ID="SelG" runat="server" /></td></tr>
  <tr id="TrH" runat="server"><td>H：</td><td><asp:TextBox ID="SelH" runat="server" /></td></tr>
  <tr><td>答案：</td><td><asp:DropDownList ID="Type_Id" runat="server" /></td></tr>
  <tr><td>分数：</td><td><asp:TextBox ID="txtScore" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtScore" ErrorMessage="请输入分数" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtScore" Operator="DataTypeCheck" Type="Integer" ErrorMessage="分数须为整数" /></td></tr>
  <tr><td>难度：</td><td><asp:DropDownList ID="DropDif" runat="server">
    <asp:ListItem Value="1">容易</asp:ListItem><asp:ListItem Value="2">中等</asp:ListItem><asp:ListItem Value="3">难</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="保存" />
    <asp:Button ID="btn_Return" runat="server" Text="返回" CausesValidation="false" />
    <asp:Button ID="ButClose1" runat="server" Text="关闭" CausesValidation="false" Visible="false" /></td></tr>
</table>
</form>
</body>
</html>
