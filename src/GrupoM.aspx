<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GrupoM.aspx.cs" Inherits="Sistema_Asistencia.GrupoM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Modificar grupo</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Modificar grupo</h2>
        Nombre: <asp:TextBox ID="TextBox1" runat="server" /><br />
        Cantidad de estudiantes: <asp:TextBox ID="TextBox2" runat="server" /><br />
        Turno: <asp:ListBox ID="ListBox1" runat="server" Rows="3">
            <asp:ListItem Value="M" Text="Mañana" />
            <asp:ListItem Value="T" Text="Tarde" />
            <asp:ListItem Value="N" Text="Noche" />
        </asp:ListBox><br />
        Docente: <asp:ListBox ID="ListBox2" runat="server" Rows="5" /><br />
        Gestión: <asp:TextBox ID="TextBox3" runat="server" /><br />
        Mes: <asp:TextBox ID="TextBox4" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Guardar" OnClick="Button1_Click" />
        <br />
        <asp:Label ID="Label1" runat="server" /><br />
    </form>
</body>
</html>
