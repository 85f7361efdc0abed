<%@ Page Language="C#" AutoEventWireup="true" Inherits="ServiceDesk.Admin.UserRemoveRole" %>
