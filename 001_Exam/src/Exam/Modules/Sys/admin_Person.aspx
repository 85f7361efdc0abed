<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.admin_Person" %>
<html>
<head><title>学生管理</title></head>
<body>
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
<h3>学生管理</h3>
学院：<asp:DropDownList ID="DropInt" runat="server" AutoPostBack="true" />
年级：<asp:DropDownList ID="DropYear" runat="server" AutoPostBack="true">
  <asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem><asp:ListItem>2023</asp:ListItem>
  <asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
  <asp:ListItem Value="" Selected="true">全部</asp:ListItem>
</asp:DropDownList>
专业：<asp:DropDownList ID="DropSpe" runat="server" AutoPostBack="true" />
班级：<asp:DropDownList ID="DropClass" runat="server" AutoPostBack="true" />
<table border="1">
  <tr><th>学号</th><th>姓名</th><th>性别</th><th>年龄</th><th>学院</th><th>专业</th><th>年级</th><th>班级</th><th></th></tr>
  <asp:Repeater ID="rpt" runat="server"><ItemTemplate>
  <tr><td><%# Eval("User_Id") %></td><td><%# Eval("name") %></td><td><%# GetSex(Eval("Sex").ToString()) %></td><td><%# Eval("Age") %></td>
    <td><%# Eval("Introduction") %></td><td><%# Eval("Speciality") %></td><td><%# Eval("year") %></td><td><%# Eval("class") %></td>
    <td><a href="admin_Person_Edit.aspx?id=<%# Eval("Person_Id") %>&year1=<%# Eval("year") %>" target="_blank">查看</a>
      <a href="admin_Person_Edit.aspx?id=<%# Eval("Person_Id") %>&Year=<%# Eval("year") %>&academy=<%# Server.UrlEncode(Eval("Introduction").ToString()) %>">修改</a>
      <a href="Del.aspx?Person_id=<%# Eval("Person_Id") %>&Year=<%# Eval("year") %>&Class=<%# Eval("class") %>&Spec=<%# Server.UrlEncode(Eval("Speciality").ToString()) %>&Introduction=<%# Server.UrlEncode(Eval("Introduction").ToString()) %>" onclick="return confirm('确定删除?')">删除</a></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="btn_Add" runat="server" Text="添加学生" />
<asp:Button ID="btnIn" runat="server" Text="从Excel导入" />
<table><tr id="tbSearchPanel" runat="server"><td>
  Excel文件：<input id="upfile" type="file" runat="server" /> <asp:CheckBox ID="ChkOne" runat="server" Text="覆盖已有学号" />
  <asp:Label ID="lblSuccessNum" runat="server" />
</td></tr></table>
</form>
</body>
</html>
