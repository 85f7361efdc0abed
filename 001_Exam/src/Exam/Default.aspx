<%@ Page Language="C#" AutoEventWireup="false" Inherits="Exam.admin_Default" %>
