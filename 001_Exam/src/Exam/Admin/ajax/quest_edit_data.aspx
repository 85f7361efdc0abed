<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.admin.ajax.quest_edit_data" %>
