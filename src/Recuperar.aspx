<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Recuperar.aspx.cs" Inherits="Sistema_Asistencia.Recuperar" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Recuperar contraseña</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Recuperar contraseña</h2>
        Usuario: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Email: <asp:TextBox ID="TextBox2" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Enviar nueva contraseña" OnClick="Button1_Click" />
        <br />
        <asp:Label ID="Label1" runat="server" /><br />
    </form>
</body>
</html>
