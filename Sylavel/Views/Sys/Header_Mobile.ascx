<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Header_Mobile.ascx.cs" Inherits="Sylavel.Views.Sys.Header_Mobile" %>
