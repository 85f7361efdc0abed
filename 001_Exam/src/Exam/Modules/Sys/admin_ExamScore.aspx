<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Admin_ExamScore" %>
<html>
<head><title>成绩管理</title>
<script type="text/javascript">function ShowSearch() { var s = document.getElementById('tbSearchPanel').style; s.display = s.display == 'none' ? 'block' : 'none'; }</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Panel ID="ExamPanel" runat="server">
<table><tr><td>科目：<asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" />
  考试：<asp:DropDownList ID="DropExam" runat="server" AutoPostBack="true" /> <a href="#" onclick="ShowSearch();return false;">更多条件</a></td>
  <td id="tbSearchPanel" runat="server">年级：<asp:DropDownList ID="DropYear" runat="server" AutoPostBack="true">
    <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem>
    <asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
  </asp:DropDownList>
  专业：<asp:DropDownList ID="DropSpe" runat="server" AutoPostBack="true" />
  班级：<asp:DropDownList ID="DropClass" runat="server" AutoPostBack="true" /></td></tr></table>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Person_name" HeaderText="姓名" />
    <asp:BoundColumn DataField="Speciality" HeaderText="专业" />
    <asp:BoundColumn DataField="year" HeaderText="年级" />
    <asp:BoundColumn DataField="Class" HeaderText="班级" />
    <asp:BoundColumn DataField="Exam_name" HeaderText="考试" />
    <asp:BoundColumn DataField="Paper_name" HeaderText="试卷" />
    <asp:BoundColumn DataField="Exam_key" HeaderText="交卷" />
    <asp:BoundColumn DataField="Exam_See" HeaderText="查看成绩" />
    <asp:BoundColumn DataField="Exam_Score" HeaderText="成绩" />
  </Columns>
</asp:DataGrid>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="Button4" runat="server" Text="刷新" />
<asp:Button ID="Button1" runat="server" Text="统计" />
<asp:Button ID="Button3" runat="server" Text="报表" />
</asp:Panel>
<asp:Panel ID="PanelExamStat" runat="server" Visible="false">
<table>
  <tr><td>考试：</td><td><asp:TextBox ID="txtExamName" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>参考人数：</td><td><asp:TextBox ID="txtStuCount" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>平均分：</td><td><asp:TextBox ID="txtAvgScore" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>及格人数：</td><td><asp:TextBox ID="txtPassCount" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>不及格人数：</td><td><asp:TextBox ID="txtNoPassCount" runat="server" ReadOnly="true" /></td></tr>
</table>
<asp:Button ID="Button2" runat="server" Text="返回" />
</asp:Panel>
</form>
</body>
</html>
