<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SupplierProductList.ascx.cs" Inherits="Sylavel.Views.Products.SupplierProductList" %>
