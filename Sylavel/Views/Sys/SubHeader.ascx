<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SubHeader.ascx.cs" Inherits="Sylavel.Views.Sys.SubHeader" %>
<asp:Literal ID="lit_Title" runat="server" />
<asp:Literal ID="lit_Parent" runat="server" />
<asp:Literal ID="lit_Page" runat="server" />
