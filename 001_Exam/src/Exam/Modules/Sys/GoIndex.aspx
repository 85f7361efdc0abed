<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Modules.Sys.GoIndex" %>
<html>
<head><title>在线考试</title></head>
<frameset rows="130,*">
  <frame name="head" src="OnlineExam.aspx?PaperId=<%= PaperId %>&amp;ExamID=<%= ExamId %>&amp;Person_Id=<%= Stuid %>" />
  <frame name="main" src="Exam.aspx?PaperId=<%= PaperId %>&amp;ExamID=<%= ExamId %>&amp;Person_Id=<%= Stuid %>" />
</frameset>
</html>
