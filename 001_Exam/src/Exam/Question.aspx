<%@ Page Language="C#" AutoEventWireup="false" EnableEventValidation="false" Inherits="Exam.Question" %>
<html>
<head><title>考试</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3><asp:Label ID="Label1" runat="server" Text="考试" /></h3>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="选择题"><ItemTemplate>
<asp:Label ID="Label2" runat="server" Text='<%# Container.ItemIndex %>' />. <%# Eval("题目") %><br />
<asp:RadioButton ID="RadioButton1" runat="server" GroupName="X" Text='<%# "A. " + Eval("A") %>' /><asp:RadioButton ID="RadioButton2" runat="server" GroupName="X" Text='<%# "B. " + Eval("B") %>' /><asp:RadioButton ID="RadioButton3" runat="server" GroupName="X" Text='<%# "C. " + Eval("C") %>' /><asp:RadioButton ID="RadioButton4" runat="server" GroupName="X" Text='<%# "D. " + Eval("D") %>' /><asp:Label ID="Label4" runat="server" Visible="false" Text='<%# Eval("答案") %>' />
</ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:DataGrid ID="DataGrid2" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="多选题"><ItemTemplate>
<asp:Label ID="Label9" runat="server" Text='<%# Container.ItemIndex %>' />. <%# Eval("题目") %><br />
<asp:CheckBox ID="CheckBox1" runat="server" Text='<%# "A. " + Eval("A") %>' /><asp:CheckBox ID="CheckBox2" runat="server" Text='<%# "B. " + Eval("B") %>' /><asp:CheckBox ID="CheckBox3" runat="server" Text='<%# "C. " + Eval("C") %>' /><asp:CheckBox ID="CheckBox4" runat="server" Text='<%# "D. " + Eval("D") %>' /><asp:Label ID="Label11" runat="server" Visible="false" Text='<%# Eval("答案") %>' />
</ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:DataGrid ID="DataGrid3" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="填空题"><ItemTemplate>
<asp:Label ID="Label16" runat="server" Text='<%# Container.ItemIndex %>' />. <%# Eval("题目") %><br />
<asp:TextBox ID="TextBox1" runat="server" /><asp:Label ID="Label5" runat="server" Visible="false" Text='<%# Eval("答案一") %>' /><asp:Label ID="Label6" runat="server" Visible="false" Text='<%# Eval("答案二") %>' />
</ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:DataGrid ID="DataGrid4" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="判断题"><ItemTemplate>
<asp:Label ID="Label19" runat="server" Text='<%# Container.ItemIndex %>' />. <%# Eval("题目") %><br />
<asp:CheckBox ID="CheckBox5" runat="server" Text="正确" /><asp:Label ID="Label21" runat="server" Visible="false" Text='<%# Eval("答案") %>' />
</ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:Button ID="Button1" runat="server" Text="交卷" /> <asp:Button ID="Button2" runat="server" Text="返回" />
</form>
</body>
</html>
