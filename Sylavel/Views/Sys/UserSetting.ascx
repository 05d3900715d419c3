<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UserSetting.ascx.cs" Inherits="Sylavel.Views.Sys.UserSetting" %>
