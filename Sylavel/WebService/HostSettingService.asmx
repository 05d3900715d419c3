<%@ WebService Language="C#" CodeBehind="HostSettingService.asmx.cs" Class="Sylavel.WebService.HostSettingService" %>
