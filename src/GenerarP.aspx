<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GenerarP.aspx.cs" Inherits="Sistema_Asistencia.GenerarP" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Planilla de sueldos</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Planilla de sueldos</h2>
        Gestión: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Mes: <asp:TextBox ID="TextBox2" runat="server" /><br />
        Factor de descuento por minuto: <asp:TextBox ID="TextBox3" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Generar" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" Text="Eliminar" OnClick="Button2_Click" />
        <br />
        <asp:Label ID="Label1" runat="server" /><br />
    </form>
</body>
</html>
