<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="500Page.aspx.cs" Inherits="Sylavel.ErrorPage._500Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<h1>500</h1>
<p>系統發生異常</p>
</body>
</html>
