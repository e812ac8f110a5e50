<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CambiarPwd.aspx.cs" Inherits="Sistema_Asistencia.CambiarPwd" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Cambiar contraseña</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Cambiar contraseña</h2>
        Usuario: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Contraseña actual: <asp:TextBox ID="TextBox2" runat="server" TextMode="Password" /><br />
        Nueva contraseña: <asp:TextBox ID="TextBox3" runat="server" TextMode="Password" /><br />
        Repetir nueva contraseña: <asp:TextBox ID="TextBox4" runat="server" TextMode="Password" /><br />
        <asp:Button ID="Button1" runat="server" Text="Cambiar" OnClick="Button1_Click" />
    </form>
</body>
</html>
