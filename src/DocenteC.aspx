<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DocenteC.aspx.cs" Inherits="Sistema_Asistencia.DocenteC" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Registrar docente</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Registrar docente</h2>
        Nombre: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Apellido: <asp:TextBox ID="TextBox2" runat="server" /><br />
        CI: <asp:TextBox ID="TextBox3" runat="server" /><br />
        Email: <asp:TextBox ID="TextBox4" runat="server" /><br />
        Usuario: <asp:TextBox ID="TextBox5" runat="server" /><br />
        Contraseña: <asp:TextBox ID="TextBox6" runat="server" TextMode="Password" /><br />
        <asp:Button ID="Button1" runat="server" Text="Registrar" OnClick="Button1_Click" />
    </form>
</body>
</html>
