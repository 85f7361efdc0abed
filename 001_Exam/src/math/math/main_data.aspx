<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.main_data" %>
