<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.ajax.ques_save" %>
