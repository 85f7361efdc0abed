<%@ Page Language="C#" AutoEventWireup="true" Inherits="Web.Exam.ExamLab_ThreeParty_Bill" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>三方计费</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
