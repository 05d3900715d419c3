<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Setting.ascx.cs" Inherits="Sylavel.Views.Host.Setting1" %>
<asp:PlaceHolder ID="Ph_Page" runat="server" />
<asp:PlaceHolder ID="Ph_Role" runat="server" />
<asp:PlaceHolder ID="Ph_Member" runat="server" />
