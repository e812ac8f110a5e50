<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Inicio.aspx.cs" Inherits="Sistema_Asistencia.Inicio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Inicio</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Inicio</h2>
        Bienvenido, <asp:Label ID="lblUsuario" runat="server" /><br /><br />
        <asp:Button ID="Button1" runat="server" Text="Marcar asistencia" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" Text="Iniciar sesión" OnClick="Button2_Click" />
        <asp:Button ID="btnLogout" runat="server" Text="Cerrar sesión" OnClick="btnLogout_Click" />
    </form>
</body>
</html>
