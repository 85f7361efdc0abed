<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.paper" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>考试</title>
    <script src="<%= apppath %>Exam/Exam/paper.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hf_newid" runat="server" />
        <p><asp:Label ID="lbl_displayname" runat="server" />（<asp:Label ID="lbl_username" runat="server" />）<asp:Label ID="lbl_dept" runat="server" />
            <asp:Label ID="lbl_office" runat="server" /></p>
        <p>剩余时间 <span id="countdown"></span></p>
        <asp:PlaceHolder ID="ph_preview" runat="server" Visible="false"><p>预览：答案不会保存</p></asp:PlaceHolder>
        <div id="questions"></div>
        <button type="button" onclick="submitPaper()">交卷</button>
    </form>
    <script>startPaper("<%= apppath %>", "<%= activeid %>", "<%= newid %>", "<%= during %>", "auto_score.aspx");</script>
</body>
</html>
