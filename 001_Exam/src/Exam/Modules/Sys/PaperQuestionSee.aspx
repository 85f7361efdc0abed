<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.PaperQuestionSee" %>
<html>
<head><title>试卷</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3 align="center"><asp:Label ID="lbl_Title" runat="server" /></h3>
<p><asp:Label ID="Label11" runat="server" Text="总分：" /><asp:Label ID="lblScore" runat="server" />
<asp:Label ID="paperId" runat="server" Visible="false" /><asp:Label ID="lblpageid" runat="server" Visible="false" /><asp:Label ID="lblreturnurl" runat="server" Visible="false" /></p>
<asp:DataList ID="dtlPaperQuestion" runat="server"><ItemTemplate>
<h4><%# Eval("type_name") %> <asp:Label ID="lblQS" runat="server" /></h4>
<asp:Label ID="lblbasictype" runat="server" Visible="false" Text='<%# Eval("basictype") %>' /><asp:Label ID="lbltypeid" runat="server" Visible="false" Text='<%# Eval("type_id") %>' />
<asp:Repeater ID="rptSel" runat="server" OnItemDataBound="rptsel_ItemDataBound"><ItemTemplate><p><asp:Label ID="lblQID" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' /><%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)<br /><asp:Label ID="lblSel" runat="server" /></p></ItemTemplate></asp:Repeater>
<asp:Repeater ID="rptSelMore" runat="server" OnItemDataBound="rptSelMore_ItemDataBound"><ItemTemplate><p><asp:Label ID="lblQID1" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' /><%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)<br /><asp:Label ID="lblSelMore" runat="server" /></p></ItemTemplate></asp:Repeater>
<asp:Repeater ID="rptFillAVacancy" runat="server" OnItemDataBound="rptFillAVacancy_ItemDataBound"><ItemTemplate><p><asp:Label ID="lblQID2" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' /><%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)</p></ItemTemplate></asp:Repeater>
<asp:Repeater ID="rptDiscuss" runat="server" OnItemDataBound="rptDiscuss_ItemDataBound"><ItemTemplate><p><asp:Label ID="lblQID3" runat="server" Visible="false" Text='<%# Eval("PaperQuestion_id") %>' /><%# Eval("Question_No") %>. <%# Eval("Content") %> (<%# Eval("Question_score") %>分)</p></ItemTemplate></asp:Repeater>
</ItemTemplate></asp:DataList>
<asp:Button ID="Button1" runat="server" Text="返回" />
</form>
</body>
</html>
