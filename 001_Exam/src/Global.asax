<%@ Application Language="C#" Inherits="Exam.Global" %>
