<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AsistenciaJ1.aspx.cs" Inherits="Sistema_Asistencia.AsistenciaJ1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Justificar asistencia</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Justificar asistencia</h2>
        Justificación: <asp:TextBox ID="TextBox1" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Justificar" OnClick="Button1_Click" />
        <br />
        <asp:Label ID="Label1" runat="server" /><br />
    </form>
</body>
</html>
