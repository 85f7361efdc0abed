<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.Exam.ajax.piyue" %>
