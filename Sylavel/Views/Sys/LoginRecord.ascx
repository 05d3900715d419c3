<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LoginRecord.ascx.cs" Inherits="Sylavel.Views.Sys.LoginRecord" %>
