<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_QuestionType" %>
<html>
<head><title>题型管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>题型管理</h3>
<asp:Panel ID="PanelShow" runat="server">
  <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
    <Columns>
      <asp:BoundColumn DataField="type_id" HeaderText="编号" />
      <asp:BoundColumn DataField="type_name" HeaderText="题型" />
      <asp:BoundColumn DataField="basictype" HeaderText="基本类型" />
      <asp:ButtonColumn CommandName="Select" Text="修改" />
      <asp:ButtonColumn CommandName="Delete" Text="删除" />
    </Columns>
  </asp:DataGrid>
  <asp:Button ID="btuAddType" runat="server" Text="添加题型" />
  <asp:Button ID="ButRut" runat="server" Text="返回" Visible="false" />
  <asp:Label ID="Label1" runat="server" Visible="false" />
</asp:Panel>
<asp:Panel ID="PanelAdd" runat="server" Visible="false">
  题型：<asp:TextBox ID="txtTypeName" runat="server" />
  基本类型：<asp:DropDownList ID="DropTypeAdd" runat="server">
    <asp:ListItem Value="1">单选类题型</asp:ListItem><asp:ListItem Value="2">多选类题型</asp:ListItem>
    <asp:ListItem Value="3">填空类题型</asp:ListItem><asp:ListItem Value="4">文字类题型</asp:ListItem>
  </asp:DropDownList>
  <asp:Button ID="btn_Save" runat="server" Text="保存" /> <asp:Button ID="btn_Return" runat="server" Text="返回" />
</asp:Panel>
<asp:Panel ID="PanelUpdate" runat="server" Visible="false">
  题型：<asp:TextBox ID="txtUpdateType" runat="server" />
  基本类型：<asp:DropDownList ID="DropTypeUpdate" runat="server">
    <asp:ListItem Value="1">单选类题型</asp:ListItem><asp:ListItem Value="2">多选类题型</asp:ListItem>
    <asp:ListItem Value="3">填空类题型</asp:ListItem><asp:ListItem Value="4">文字类题型</asp:ListItem>
  </asp:DropDownList>
  <asp:Button ID="Button2" runat="server" Text="保存" /> <asp:Button ID="Button1" runat="server" Text="返回" />
</asp:Panel>
</form>
</body>
</html>
