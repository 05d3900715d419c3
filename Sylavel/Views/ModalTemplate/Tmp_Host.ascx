<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tmp_Host.ascx.cs" Inherits="Sylavel.Views.ModalTemplate.Tmp_Host" %>
