<%@ WebService Language="C#" CodeBehind="MemberService.asmx.cs" Class="Sylavel.WebService.MemberService" %>
