<%@ WebHandler Language="C#" Class="Exam.Exam_Disponse" %>
