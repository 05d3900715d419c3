<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="Sylavel.Register" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="FormList" runat="server">
<asp:Button ID="btnLogin_C" runat="server" Text="返回登入" OnClick="btnLogin_C_Click" />
</form>
</body>
</html>
