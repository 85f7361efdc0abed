<%@ Page Language="C#" AutoEventWireup="false" EnableEventValidation="false" Inherits="Exam.Modules.Sys.Exam" %>
<html>
<head><title>答题</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:TextBox ID="TxtTypeid" runat="server" style="display:none" />
<asp:Label ID="isExam" runat="server" Visible="false" /><asp:Label ID="Person_Id" runat="server" Visible="false" />
<asp:Label ID="ExamID" runat="server" Visible="false" /><asp:Label ID="paperId" runat="server" Visible="false" />
<asp:Label ID="lblTypeid" runat="server" Visible="false" /><asp:Label ID="basictype" runat="server" Visible="false" />
<asp:Button ID="btnSe" runat="server" Text="保存答案" />
<asp:Panel ID="Plsel" runat="server"><h4><asp:Label ID="lblselType" runat="server" /></h4>
<asp:DataList ID="dltsel" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)
  <asp:Label ID="lblQID" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' />
  <asp:RadioButtonList ID="rbtsel" runat="server" />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Panel ID="PlSelMore" runat="server"><h4><asp:Label ID="lblSelMoreType" runat="server" /></h4>
<asp:DataList ID="dltSelMore" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)
  <asp:Label ID="lblQID1" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' />
  <asp:CheckBoxList ID="cblSelMore" runat="server" ClientIDMode="AutoID" />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Panel ID="PlFillAVacancy" runat="server"><h4><asp:Label ID="lblFillAVacancyType" runat="server" /></h4>
<asp:DataList ID="dltFillAVacancy" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)
  <asp:Label ID="lblQID2" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' /><br />
  <asp:TextBox ID="txtFillAVacancy" runat="server" />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Panel ID="PlDiscuss" runat="server"><h4><asp:Label ID="lblDiscussType" runat="server" /></h4>
<asp:DataList ID="dltDiscuss" runat="server"><ItemTemplate>
  <%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)
  <asp:Label ID="lblQID3" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' /><br />
  <asp:TextBox ID="txtDiscuss" runat="server" TextMode="MultiLine" Rows="6" Columns="60" />
</ItemTemplate></asp:DataList></asp:Panel>
<asp:Button ID="btnSel" runat="server" Text="保存答案" />
</form>
</body>
</html>
