<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.ExamLis_Outp_FeeQuery_Left" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>费用查询</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
