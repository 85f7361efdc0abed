<%@ WebHandler Language="C#" Class="Exam.Exam_Lis_DeptCodeSetting" %>
