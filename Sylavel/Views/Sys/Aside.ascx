<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Aside.ascx.cs" Inherits="Sylavel.Views.Sys.Aside" %>
<asp:PlaceHolder ID="Ph_Aside_Menu" runat="server" />
