<%@ Control Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.AutoPaperQuestion" %>
<asp:Label ID="paperId" runat="server" Visible="false" /><asp:Label ID="lbltypeid" runat="server" Visible="false" /><asp:Label ID="lblCount" runat="server" Visible="false" /><asp:Label ID="lblQid" runat="server" Visible="false" /><asp:Label ID="lblurl" runat="server" Visible="false" />
<p><asp:Label ID="lblNext" runat="server" />：<asp:Label ID="lblinfo" runat="server" /></p>
<p>题型：<asp:Label ID="lbltypename" runat="server" /></p>
<p><asp:Label ID="Label1" runat="server" Text="题数：" /><asp:TextBox ID="txtCount" runat="server" Columns="4" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtCount" Operator="DataTypeCheck" Type="Integer" ErrorMessage="须为整数" />
<asp:Label ID="Label2" runat="server" Text="每题分数：" /><asp:TextBox ID="txtScore" runat="server" Columns="4" />
<asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="txtScore" Operator="DataTypeCheck" Type="Integer" ErrorMessage="须为整数" /></p>
<p><asp:Button ID="btnNext" runat="server" Text="下一步" /> <asp:Button ID="btAchieve" runat="server" Text="完成" /></p>
<p><asp:Label ID="lbl" runat="server" Text="已组：" /><asp:Label ID="lblQORS" runat="server" /> 总分：<asp:Label ID="lblScore" runat="server" /></p>
