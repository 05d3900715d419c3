<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RoleSetting.ascx.cs" Inherits="Sylavel.Views.Host.RoleSetting" %>
