<%@ Page Language="C#" %>
<html>
<head><title>在线考试系统</title></head>
<body>
<h3>在线考试系统</h3>
<ul>
  <li><a href="Modules/Sys/admin_Subject.aspx">科目管理</a></li>
  <li><a href="Modules/Sys/admin_QuestionType.aspx">题型管理</a></li>
  <li><a href="Modules/Sys/admin_Type.aspx">题型列表</a></li>
  <li><a href="Modules/Sys/admin_ExamPaper.aspx">题库管理</a></li>
  <li><a href="Modules/Sys/admin_Paper.aspx">试卷管理</a></li>
  <li><a href="Modules/Sys/admin_Exam.aspx">考试安排</a></li>
  <li><a href="Modules/Sys/NowExam.aspx">正在进行的考试</a></li>
  <li><a href="Modules/Sys/Admin_OnlineExam.aspx">考试监控</a></li>
  <li><a href="Modules/Sys/Read_Exam.aspx">阅卷</a></li>
  <li><a href="Modules/Sys/admin_ExamScore.aspx">成绩管理</a></li>
  <li><a href="Modules/Sys/admin_Person.aspx">学生管理</a></li>
  <li><a href="Modules/Sys/admin_teacher.aspx">教师与管理员</a></li>
  <li><a href="Modules/Sys/Person_Edit_Pwd.aspx">修改密码</a></li>
</ul>
</body>
</html>
