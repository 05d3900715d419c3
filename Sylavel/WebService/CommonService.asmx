<%@ WebService Language="C#" CodeBehind="CommonService.asmx.cs" Class="Sylavel.WebService.CommonService" %>
