<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.admin_Exam_Add" %>
<html>
<head><title>添加考试</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Panel ID="ExamPanel" runat="server">
<h3>第一步 考试信息</h3>
<table>
  <tr><td>考试名称：</td><td><asp:TextBox ID="txtExamName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtExamName" ErrorMessage="请输入考试名称" /></td></tr>
  <tr><td>科目：</td><td><asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" /></td></tr>
  <tr><td>试卷：</td><td><asp:DropDownList ID="DropPaper" runat="server" /></td></tr>
  <tr><td>开始时间：</td><td><asp:TextBox ID="txtStartTime" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtStartTime" ErrorMessage="请输入开始时间" /></td></tr>
  <tr><td>结束时间：</td><td><asp:TextBox ID="txtEndTime" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtEndTime" ErrorMessage="请输入结束时间" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btn_Save" runat="server" Text="下一步" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="StuPanel" runat="server">
<h3>第二步 参加考试的学生</h3>
考试编号：<asp:Label ID="ExamIdtxt" runat="server" /> <asp:Label ID="Label1" runat="server" Visible="false" /><br />
学院：<asp:DropDownList ID="DropAcademy" runat="server" AutoPostBack="true" />
专业：<asp:DropDownList ID="DropSpe" runat="server" AutoPostBack="true" />
班级：<asp:DropDownList ID="DropClass" runat="server" AutoPostBack="true" />
年级：<asp:DropDownList ID="DropYear" runat="server" AutoPostBack="true">
  <asp:ListItem Value=" ">全部</asp:ListItem><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem>
  <asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
</asp:DropDownList>
共 <asp:Label ID="LabstuCount" runat="server" /> 人<br />
<asp:CheckBox ID="AllCheck" runat="server" AutoPostBack="true" Text="全选" />
<asp:CheckBoxList ID="StuRadioList" runat="server" RepeatColumns="6" />
<asp:Button ID="ButInsert" runat="server" Text="添加考生" CausesValidation="false" />
<p>已参加考试 <asp:Label ID="LabCount" runat="server" /> 人</p>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Examstu_id" HeaderText="编号" />
    <asp:BoundColumn DataField="Person_name" HeaderText="姓名" />
    <asp:BoundColumn DataField="Speciality" HeaderText="专业" />
    <asp:BoundColumn DataField="year" HeaderText="年级" />
    <asp:BoundColumn DataField="Class" HeaderText="班级" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="Button1" runat="server" Text="完成" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
