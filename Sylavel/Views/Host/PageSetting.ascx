<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PageSetting.ascx.cs" Inherits="Sylavel.Views.Host.PageSetting" %>
