<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.Api.Del" %>
