<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tmp_CodeDef.ascx.cs" Inherits="Sylavel.Views.ModalTemplate.Tmp_CodeDef" %>
