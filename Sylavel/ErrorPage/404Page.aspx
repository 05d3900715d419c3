<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="404Page.aspx.cs" Inherits="Sylavel.ErrorPage._404Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<h1>404</h1>
<p>找不到此頁面</p>
</body>
</html>
