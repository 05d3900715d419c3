<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorPage.aspx.cs" Inherits="Sylavel.ErrorPage.ErrorPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<h1>Error</h1>
<p>發生錯誤</p>
</body>
</html>
