<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SupplierEditProduct.ascx.cs" Inherits="Sylavel.Views.Products.SupplierEditProduct" %>
<asp:Literal ID="lblMode" runat="server" />
<asp:Literal ID="lblID" runat="server" />
<asp:HiddenField ID="hidProductID" runat="server" />
