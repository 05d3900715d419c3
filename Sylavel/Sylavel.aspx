<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Sylavel.aspx.cs" Inherits="Sylavel.Sylavel" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:PlaceHolder ID="Ph_header_mobile" runat="server" />
<asp:PlaceHolder ID="Ph_Aside" runat="server" />
<asp:PlaceHolder ID="Ph_Header" runat="server" />
<asp:PlaceHolder ID="Ph_SubHeader" runat="server" />
<asp:PlaceHolder ID="Ph_Body" runat="server" />
<asp:PlaceHolder ID="Ph_Footer" runat="server" />
<asp:PlaceHolder ID="TMP_Panel" runat="server" />
<asp:HiddenField ID="hidProjectName" runat="server" />
</form>
</body>
</html>
