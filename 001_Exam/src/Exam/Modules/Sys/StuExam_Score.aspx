<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.StuExam_Score" %>
<html>
<head><title>成绩单</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Panel ID="ExamPanel" runat="server">
  <asp:Label ID="LabName" runat="server" />
  <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10">
    <Columns>
      <asp:BoundColumn DataField="Exam_name" HeaderText="考试" />
      <asp:BoundColumn DataField="Paper_name" HeaderText="试卷" />
      <asp:BoundColumn DataField="Exam_Score" HeaderText="成绩" />
    </Columns>
  </asp:DataGrid>
</asp:Panel>
<asp:Button ID="Button1" runat="server" Text="返回登录" />
</form>
</body>
</html>
