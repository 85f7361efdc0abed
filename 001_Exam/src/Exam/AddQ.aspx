<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.AddQ" %>
<html>
<head><title>组卷</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3><asp:Label ID="Label11" runat="server" /></h3>
<asp:Label ID="Label1" runat="server" Text="试卷名" /><asp:TextBox ID="TextBox1" runat="server" />
<asp:Label ID="Label29" runat="server" Text="说明" /><asp:TextBox ID="TextBox3" runat="server" /><br />
<asp:Label ID="Label3" runat="server" Text="课程" /><asp:DropDownList ID="DropDownList9" runat="server" />
<p><asp:Label ID="Label4" runat="server" Text="选择题" /> <asp:DropDownList ID="DropDownList1" runat="server" />
<asp:Label ID="Label2" runat="server" Text="难度" /><asp:DropDownList ID="DropDownList2" runat="server" /> <asp:Button ID="Button1" runat="server" Text="抽题" /></p>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="选择题"><ItemTemplate>
<asp:Label ID="Label18" runat="server" Text='<%# Eval("id") %>' />. <%# Eval("题目") %></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<p><asp:Label ID="Label5" runat="server" Text="多选题" /> <asp:DropDownList ID="DropDownList3" runat="server" />
<asp:Label ID="Label8" runat="server" Text="难度" /><asp:DropDownList ID="DropDownList4" runat="server" /> <asp:Button ID="Button2" runat="server" Text="抽题" /></p>
<asp:DataGrid ID="DataGrid2" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="多选题"><ItemTemplate>
<asp:Label ID="Label20" runat="server" Text='<%# Eval("id") %>' />. <%# Eval("题目") %></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<p><asp:Label ID="Label6" runat="server" Text="填空题" /> <asp:DropDownList ID="DropDownList5" runat="server" />
<asp:Label ID="Label9" runat="server" Text="难度" /><asp:DropDownList ID="DropDownList6" runat="server" /> <asp:Button ID="Button3" runat="server" Text="抽题" /></p>
<asp:DataGrid ID="DataGrid3" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="填空题"><ItemTemplate>
<asp:Label ID="Label27" runat="server" Text='<%# Eval("id") %>' />. <%# Eval("题目") %></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<p><asp:Label ID="Label7" runat="server" Text="判断题" /> <asp:DropDownList ID="DropDownList7" runat="server" />
<asp:Label ID="Label10" runat="server" Text="难度" /><asp:DropDownList ID="DropDownList8" runat="server" /> <asp:Button ID="Button4" runat="server" Text="抽题" /></p>
<asp:DataGrid ID="DataGrid4" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateColumn HeaderText="判断题"><ItemTemplate>
<asp:Label ID="Label34" runat="server" Text='<%# Eval("id") %>' />. <%# Eval("题目") %></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:Button ID="Button5" runat="server" Text="保存试卷" /> <asp:Button ID="Button6" runat="server" Text="返回" />
</form>
</body>
</html>
