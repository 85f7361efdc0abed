<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.Read_Paper" %>
<html>
<head><title>阅卷</title>
<script type="text/javascript">function ShowSearch() { var s = document.getElementById('tbSearchPanel').style; s.display = s.display == 'none' ? 'block' : 'none'; }</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Panel ID="ExamPanel" runat="server">
<table><tr><td>科目：<asp:DropDownList ID="Subject_Id" runat="server" AutoPostBack="true" />
  考试：<asp:DropDownList ID="ddlExam" runat="server" AutoPostBack="true" /> <a href="#" onclick="ShowSearch();return false;">更多条件</a></td>
  <td id="tbSearchPanel" runat="server">年级：<asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true">
    <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem>
    <asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem>
  </asp:DropDownList>
  专业：<asp:DropDownList ID="ddlSpe" runat="server" AutoPostBack="true" />
  班级：<asp:DropDownList ID="ddlClass" runat="server" AutoPostBack="true" /></td></tr></table>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="Exam_id">
  <Columns>
    <asp:BoundColumn DataField="Person_name" HeaderText="姓名" />
    <asp:BoundColumn DataField="Speciality" HeaderText="专业" />
    <asp:BoundColumn DataField="year" HeaderText="年级" />
    <asp:BoundColumn DataField="Class" HeaderText="班级" />
    <asp:BoundColumn DataField="Exam_name" HeaderText="考试" />
    <asp:BoundColumn DataField="Exam_key" HeaderText="交卷" />
    <asp:BoundColumn DataField="Exam_Score" HeaderText="成绩" />
    <asp:BoundColumn DataField="Person_id" HeaderText="学生编号" />
    <asp:EditCommandColumn EditText="阅卷" />
  </Columns>
</asp:DataGrid>
<webdiyer:AspNetPager ID="pager" runat="server" PageSize="10" />
</asp:Panel>
<asp:Panel ID="PaperPane" runat="server">
<asp:Label ID="isstu" runat="server" /><br />
题型：<asp:DropDownList ID="ddlTypeID" runat="server" AutoPostBack="true" />
<asp:Label ID="Person_Id" runat="server" Visible="false" /><asp:Label ID="ExamID" runat="server" Visible="false" />
<asp:Label ID="paperId" runat="server" Visible="false" /><asp:Label ID="isExam" runat="server" Visible="false" />
<asp:Label ID="lblTypeid" runat="server" Visible="false" /><asp:Label ID="basictype" runat="server" Visible="false" />
<asp:Panel ID="Plsel" runat="server"><h4><asp:Label ID="lblselType" runat="server" /> 得分：<asp:Label ID="Label1" runat="server" /></h4>
<asp:DataList ID="dltsel" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分) 得分：<asp:Label ID="lblselS" runat="server" />
  <asp:Label ID="lblQID" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Panel ID="PlSelMore" runat="server"><h4><asp:Label ID="lblSelMoreType" runat="server" /> 得分：<asp:Label ID="Label2" runat="server" /></h4>
<asp:DataList ID="dltSelMore" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分) 得分：<asp:Label ID="SelMoreS" runat="server" />
  <asp:Label ID="lblQID1" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Panel ID="PlFillAVacancy" runat="server"><h4><asp:Label ID="lblFillAVacancyType" runat="server" /></h4>
<asp:DataList ID="dltFillAVacancy" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)<br />
  答案：<asp:Label ID="FillAVacancyA" runat="server" /> 考生答案：<asp:Label ID="FVStuA" runat="server" />
  得分：<asp:Label ID="FillAVacancyS" runat="server" /> 评分：<asp:TextBox ID="txtFillAVacancy" runat="server" Columns="4" EnableViewState="false" />
  <asp:Label ID="lblQID2" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Panel ID="PlDiscuss" runat="server"><h4><asp:Label ID="lblDiscussType" runat="server" /></h4>
<asp:DataList ID="dltDiscuss" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)<br />
  答案：<asp:Label ID="DiscussA" runat="server" /> 考生答案：<asp:Label ID="DisStuA" runat="server" />
  得分：<asp:Label ID="DiscussS" runat="server" /> 评分：<asp:TextBox ID="txtDiscuss" runat="server" Columns="4" EnableViewState="false" />
  <asp:Label ID="lblQID3" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Button ID="btnSave" runat="server" Text="保存成绩" />
<asp:Button ID="ButOut" runat="server" Text="关闭" Visible="false" />
</asp:Panel>
</form>
</body>
</html>
