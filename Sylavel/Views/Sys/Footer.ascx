<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Footer.ascx.cs" Inherits="Sylavel.Views.Sys.Footer" %>
<%= FooterYear %> &copy; <%= FooterCompany %>
