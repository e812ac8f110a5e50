<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Sistema_Asistencia.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Iniciar sesión</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Iniciar sesión</h2>
        Usuario: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Contraseña: <asp:TextBox ID="TextBox2" runat="server" TextMode="Password" /><br />
        <asp:Button ID="Button1" runat="server" Text="Ingresar" OnClick="Button1_Click" />
        <br /><a href="Recuperar.aspx">Olvidé mi contraseña</a>
    </form>
</body>
</html>
