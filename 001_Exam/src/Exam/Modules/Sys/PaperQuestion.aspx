<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.PaperQuestion" %>
<%@ Register TagPrefix="uc" TagName="AutoPaper" Src="Ctrl_AutoPaperQuestion.ascx" %>
<html>
<head><title>组卷</title></head>
<body>
<form id="Form1" method="post" runat="server">
<p><asp:Label ID="Label3" runat="server" Text="组卷向导：" /><asp:Label ID="lblNext" runat="server" /> <asp:Label ID="lblinfo" runat="server" />
<asp:Label ID="lblPapertype" runat="server" Text="组卷方式：" /><asp:Label ID="Label1" runat="server" /></p>
<p><asp:Label ID="lblPapername" runat="server" Text="试卷：" /><asp:Label ID="papername" runat="server" />
<asp:Label ID="paperId" runat="server" Visible="false" /><asp:Label ID="lblpageid" runat="server" Visible="false" /><asp:Label ID="LabQid" runat="server" Visible="false" /></p>
<asp:Panel ID="PlAutoPaper" runat="server"><uc:AutoPaper ID="AutoPaper1" runat="server" /></asp:Panel>
<asp:Panel ID="PlManualPaper" runat="server">
  <p><asp:Label ID="Label2" runat="server" Text="题型：" /><asp:DropDownList ID="ddlTypeID" runat="server" AutoPostBack="true" />
  <asp:Label ID="lbltypeId" runat="server" Visible="false" /><asp:Label ID="lblTyepName" runat="server" />
  <asp:Label ID="Label16" runat="server" Text="题数：" /><asp:Label ID="lblQCount" runat="server" />
  <asp:Label ID="Label5" runat="server" Text="本题型分数：" /><asp:Label ID="lblSumScore" runat="server" />
  <asp:Label ID="Label11" runat="server" Text="试卷总分：" /><asp:Label ID="lblScore" runat="server" /></p>
  <asp:Panel ID="PlManualSel" runat="server">
    <asp:Label ID="Label15" runat="server" Text="可选试题" />
    <asp:DataGrid ID="dgSel" runat="server" AutoGenerateColumns="false" DataKeyField="Question_Id" Width="100%">
      <Columns>
        <asp:BoundColumn DataField="Content" HeaderText="题目" />
        <asp:BoundColumn DataField="Score" HeaderText="分数" />
        <asp:TemplateColumn HeaderText="本卷分数"><ItemTemplate><asp:TextBox ID="txtScore" runat="server" Columns="4" /></ItemTemplate></asp:TemplateColumn>
        <asp:ButtonColumn CommandName="Edit" Text="添加" />
      </Columns>
    </asp:DataGrid>
    <webdiyer:AspNetPager ID="Selpager" runat="server" PageSize="10" />
  </asp:Panel>
  试卷中的试题
  <asp:DataGrid ID="dsShowSel" runat="server" AutoGenerateColumns="false" DataKeyField="PaperQuestion_id" Width="100%">
    <Columns>
      <asp:BoundColumn DataField="Question_Id" HeaderText="编号" />
      <asp:BoundColumn DataField="Content" HeaderText="题目" />
      <asp:BoundColumn DataField="Question_No" HeaderText="题号" />
      <asp:BoundColumn DataField="Question_score" HeaderText="分数" />
      <asp:ButtonColumn CommandName="Delete" Text="删除" />
    </Columns>
  </asp:DataGrid>
  <webdiyer:AspNetPager ID="ShowSelpager" runat="server" PageSize="10" />
</asp:Panel>
<p><asp:Button ID="btnExplorer" runat="server" Text="预览" /> <asp:Button ID="btnsave" runat="server" Text="完成" /> <asp:Button ID="Button3" runat="server" Text="取消" /></p>
</form>
</body>
</html>
