<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Asistencia.aspx.cs" Inherits="Sistema_Asistencia.Asistencia" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Marcar asistencia</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Marcar asistencia</h2>
        Se envió un token a su email.<br />
        Token: <asp:TextBox ID="TextBox2" runat="server" /><br />
        Observación: <asp:TextBox ID="TextBox1" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Marcar" OnClick="Button1_Click" />
        <br />
        <asp:Label ID="Label1" runat="server" /><br />
    </form>
</body>
</html>
