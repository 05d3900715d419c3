<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tmp_Order.ascx.cs" Inherits="Sylavel.Views.ModalTemplate.Tmp_Order" %>
