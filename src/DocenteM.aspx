<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DocenteM.aspx.cs" Inherits="Sistema_Asistencia.DocenteM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Modificar docente</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Modificar docente</h2>
        Nombre: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Apellido: <asp:TextBox ID="TextBox2" runat="server" /><br />
        CI: <asp:TextBox ID="TextBox3" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Guardar" OnClick="Button1_Click" />
    </form>
</body>
</html>
