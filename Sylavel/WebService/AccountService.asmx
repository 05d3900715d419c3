<%@ WebService Language="C#" CodeBehind="AccountService.asmx.cs" Class="Sylavel.WebService.AccountService" %>
