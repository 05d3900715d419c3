<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="index.ascx.cs" Inherits="Sylavel.Views.index" %>
<asp:Image ID="UserImage" runat="server" />
<asp:Label ID="UserName" runat="server" />
<asp:Label ID="Permissions" runat="server" />
<asp:Label ID="Phone" runat="server" />
<asp:Label ID="Email" runat="server" />
<asp:Label ID="Address" runat="server" />
<asp:PlaceHolder ID="PH_DashBoard" runat="server" />
<asp:PlaceHolder ID="PH_UserSetting" runat="server" />
<asp:PlaceHolder ID="PH_LoginRecord" runat="server" />
