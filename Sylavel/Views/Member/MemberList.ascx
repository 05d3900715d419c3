<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MemberList.ascx.cs" Inherits="Sylavel.Views.Member.MemberList" %>
