<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DashBoard.ascx.cs" Inherits="Sylavel.Views.Sys.DashBoard" %>
