<%@ WebService Language="C#" Class="Web.Exam.AutoComplete" %>
