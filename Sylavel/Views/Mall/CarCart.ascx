<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CarCart.ascx.cs" Inherits="Sylavel.Views.Mall.CarCart" %>
