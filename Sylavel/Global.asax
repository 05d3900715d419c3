<%@ Application Codebehind="Global.asax.cs" Inherits="Sylavel.Global" Language="C#" %>
