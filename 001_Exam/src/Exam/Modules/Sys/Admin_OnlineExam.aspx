<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Admin_OnlineExam" %>
<html>
<head><title>考试监控</title>
<script type="text/javascript">function ShowSearch() { var s = document.getElementById('tbSearchPanel').style; s.display = s.display == 'none' ? 'block' : 'none'; }</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Panel ID="StuPanel" runat="server">
<table><tr><td>科目：<asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" />
  考试：<asp:DropDownList ID="DropExam" runat="server" AutoPostBack="true" /> <a href="#" onclick="ShowSearch();return false;">更多条件</a></td>
  <td id="tbSearchPanel" runat="server">年级：<asp:DropDownList ID="DropYear" runat="server" AutoPostBack="true">
    <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem>
    <asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
  </asp:DropDownList>
  专业：<asp:DropDownList ID="DropSpe" runat="server" AutoPostBack="true" />
  班级：<asp:DropDownList ID="DropClass" runat="server" AutoPostBack="true" /></td></tr></table>
<asp:Label ID="CountStu" runat="server" />
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Exam_id" HeaderText="考试编号" />
    <asp:BoundColumn DataField="Person_name" HeaderText="姓名" />
    <asp:BoundColumn DataField="Speciality" HeaderText="专业" />
    <asp:BoundColumn DataField="year" HeaderText="年级" />
    <asp:BoundColumn DataField="Class" HeaderText="班级" />
    <asp:BoundColumn DataField="Paper_name" HeaderText="试卷" />
    <asp:BoundColumn DataField="Exam_name" HeaderText="考试" />
    <asp:BoundColumn DataField="Exam_key" HeaderText="交卷" />
    <asp:BoundColumn DataField="Exam_See" HeaderText="查看成绩" />
    <asp:BoundColumn DataField="Person_id" HeaderText="学生编号" />
    <asp:ButtonColumn CommandName="Select" Text="选择" />
  </Columns>
</asp:DataGrid>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="ButKey" runat="server" Text="按学号设置" />
<asp:Button ID="Button4" runat="server" Text="刷新" />
</asp:Panel>
<asp:Panel ID="ExamPanel" runat="server" Visible="false">
考试：<asp:TextBox ID="txtExamName" runat="server" ReadOnly="true" /> 考生：<asp:TextBox ID="txtStuName" runat="server" ReadOnly="true" />
<asp:RadioButtonList ID="RedExamKey" runat="server" RepeatDirection="Horizontal">
  <asp:ListItem Value="1">已交卷</asp:ListItem><asp:ListItem Value="0">未交卷</asp:ListItem></asp:RadioButtonList>
<asp:Label ID="LabExamId" runat="server" Visible="false" /><asp:Label ID="LabPersonId" runat="server" Visible="false" />
<asp:Button ID="btn_Save" runat="server" Text="保存" /> <asp:Button ID="Button1" runat="server" Text="返回" />
</asp:Panel>
<asp:Panel ID="Panel1" runat="server" Visible="false">
考试编号：<asp:TextBox ID="ExamId2" runat="server" /> 学号：<asp:TextBox ID="StuId2" runat="server" />
<asp:RadioButtonList ID="RedExamKey2" runat="server" RepeatDirection="Horizontal">
  <asp:ListItem Value="0" Selected="true">未交卷</asp:ListItem><asp:ListItem Value="1">已交卷</asp:ListItem></asp:RadioButtonList>
<asp:Button ID="Button3" runat="server" Text="保存" /> <asp:Button ID="Button2" runat="server" Text="返回" />
</asp:Panel>
</form>
</body>
</html>
