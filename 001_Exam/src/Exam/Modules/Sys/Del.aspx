<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.Del" %>
