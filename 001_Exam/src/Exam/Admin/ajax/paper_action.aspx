<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.admin.ajax.paper_action" %>
