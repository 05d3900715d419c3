<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Organisation.ascx.cs" Inherits="Sylavel.Views.Member.Organisation" %>
