<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.ExamPaper" %>
<html>
<head><title>试题预览</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3 align="center"><asp:Label ID="lbl_Title" runat="server" /></h3>
<h4>一、单选题</h4>
<asp:Repeater ID="rpt1" runat="server"><ItemTemplate><p><%# Container.ItemIndex + 1 %>. <%# Eval("Content") %> (<%# Eval("Score") %>分)<br />
A. <%# Eval("SelA") %> B. <%# Eval("SelB") %> C. <%# Eval("SelC") %> D. <%# Eval("SelD") %></p></ItemTemplate></asp:Repeater>
<h4>二、多选题</h4>
<asp:Repeater ID="rpt2" runat="server"><ItemTemplate><p><%# Container.ItemIndex + 1 %>. <%# Eval("Content") %> (<%# Eval("Score") %>分)<br />
A. <%# Eval("SelA") %> B. <%# Eval("SelB") %> C. <%# Eval("SelC") %> D. <%# Eval("SelD") %></p></ItemTemplate></asp:Repeater>
<h4>三、填空题</h4>
<asp:Repeater ID="rpt3" runat="server"><ItemTemplate><p><%# Container.ItemIndex + 1 %>. <%# Eval("Content") %> (<%# Eval("Score") %>分)</p></ItemTemplate></asp:Repeater>
<h4>四、问答题</h4>
<asp:Repeater ID="rpt4" runat="server"><ItemTemplate><p><%# Container.ItemIndex + 1 %>. <%# Eval("Content") %> (<%# Eval("Score") %>分)</p></ItemTemplate></asp:Repeater>
<asp:Button ID="btn_Sure" runat="server" Text="确定" />
<asp:Button ID="btn_Close" runat="server" Text="关闭" />
</form>
</body>
</html>
