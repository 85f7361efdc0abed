<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Admin_Exam_See" %>
<html>
<head><title>查看考试</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table>
  <tr><td>考试编号：</td><td><asp:Label ID="Idtxt" runat="server" /></td></tr>
  <tr><td>考试名称：</td><td><asp:TextBox ID="txtExamName" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>科目：</td><td><asp:TextBox ID="txtSubject" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>试卷：</td><td><asp:TextBox ID="txtPaper" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>开始时间：</td><td><asp:TextBox ID="txtStartTime" runat="server" ReadOnly="true" /></td></tr>
  <tr><td>结束时间：</td><td><asp:TextBox ID="txtEndTime" runat="server" ReadOnly="true" /></td></tr>
</table>
<p>参加考试 <asp:Label ID="LabCount" runat="server" /> 人</p>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Examstu_id" HeaderText="编号" />
    <asp:BoundColumn DataField="Person_name" HeaderText="姓名" />
    <asp:BoundColumn DataField="Speciality" HeaderText="专业" />
    <asp:BoundColumn DataField="year" HeaderText="年级" />
    <asp:BoundColumn DataField="Class" HeaderText="班级" />
  </Columns>
</asp:DataGrid>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
<asp:Button ID="ButExam" runat="server" Text="修改" />
<asp:Button ID="Button1" runat="server" Text="关闭" />
</form>
</body>
</html>
