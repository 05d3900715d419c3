<%@ WebService Language="C#" CodeBehind="Products.asmx.cs" Class="Sylavel.WebService.Products" %>
