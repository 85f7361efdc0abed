<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam.ajax.addpaperuser" %>
