<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Template.ascx.cs" Inherits="Sylavel.Views.Sylavel.Template" %>
