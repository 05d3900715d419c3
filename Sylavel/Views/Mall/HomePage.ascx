<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="HomePage.ascx.cs" Inherits="Sylavel.Views.Mall.HomePage" %>
