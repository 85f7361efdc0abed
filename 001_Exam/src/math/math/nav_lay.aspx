<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.nav_lay" %>
