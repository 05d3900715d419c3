<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tmp_Member.ascx.cs" Inherits="Sylavel.Views.ModalTemplate.Tmp_Member" %>
