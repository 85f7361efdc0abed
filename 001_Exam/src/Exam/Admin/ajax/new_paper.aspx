<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.Admin.ajax.new_paper" %>
