<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Aside_Menu.ascx.cs" Inherits="Sylavel.Views.Sys.Aside_Menu" %>
<asp:Literal ID="lit_Menu" runat="server" />
