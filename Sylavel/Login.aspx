<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Sylavel.Login" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<h1><%= CompanyName %></h1>
<form id="FormList" runat="server">
<asp:TextBox ID="txtAccount_C" runat="server" />
<asp:TextBox ID="txtPassword_C" runat="server" TextMode="Password" />
<asp:Button ID="btnLogin_C" runat="server" Text="登入" OnClick="btnLogin_C_Click" />
<asp:Button ID="btnRegister_C" runat="server" Text="註冊" OnClick="btnRegister_C_Click" />
</form>
</body>
</html>
