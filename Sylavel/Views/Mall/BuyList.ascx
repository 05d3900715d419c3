<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="BuyList.ascx.cs" Inherits="Sylavel.Views.Mall.BuyList" %>
