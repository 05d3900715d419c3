<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Header.ascx.cs" Inherits="Sylavel.Views.Sys.Header" %>
<asp:Label ID="lblAccountName" runat="server" />
<asp:Image ID="UserImage" runat="server" />
<asp:Image ID="UserImage2" runat="server" />
<asp:Label ID="lblAccountName2" runat="server" />
<asp:Label ID="lblPremission" runat="server" />
<asp:Button ID="btnLogOut" runat="server" Text="登出" OnClick="btnLogOut_Click" />
