<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Calendar.ascx.cs" Inherits="Sylavel.Views.Sylavel.Calendar" %>
