<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MemberSetting.ascx.cs" Inherits="Sylavel.Views.Host.MemberSetting" %>
