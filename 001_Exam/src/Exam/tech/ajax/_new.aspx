<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.tech.ajax._new" %>
