<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.ajax.Ticket_Detail" %>
