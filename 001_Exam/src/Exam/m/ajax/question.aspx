<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.m.ajax.question" %>
