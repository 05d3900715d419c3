<%@ WebService Language="C#" CodeBehind="OrderService.asmx.cs" Class="Sylavel.WebService.OrderService" %>
