<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="OrderList.ascx.cs" Inherits="Sylavel.Views.Order.OrderList" %>
<asp:Literal ID="CreateFunction" runat="server" />
<asp:Literal ID="Buttons" runat="server" />
