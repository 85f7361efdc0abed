<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.Admin.rpt.rpt_paper" %>
