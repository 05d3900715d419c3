<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ProductInfo.ascx.cs" Inherits="Sylavel.Views.Mall.ProductInfo" %>
<asp:HiddenField ID="hidProductID" runat="server" />
