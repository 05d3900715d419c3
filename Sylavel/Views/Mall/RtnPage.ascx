<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RtnPage.ascx.cs" Inherits="Sylavel.Views.Mall.RtnPage" %>
