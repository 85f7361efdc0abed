<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.ajax.add_subject" %>
