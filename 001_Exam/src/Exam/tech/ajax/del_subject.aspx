<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.ajax.del_subject" %>
