<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ConsultasP.aspx.cs" Inherits="Sistema_Asistencia.ConsultasP" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Consultas</title>
    <script type="text/javascript">
        // Dibuja los minutos de retraso por docente de GridView2 como barras
        function populateChart() {
            var tabla = document.getElementById('GridView2'), lienzo = document.getElementById('grafico');
            var filas = tabla ? [].slice.call(tabla.rows, 1) : [];
            var minutos = filas.map(function (f) { return parseInt(f.cells[2].innerText, 10); });
            var maximo = Math.max.apply(null, minutos.concat(1)), grafico;
            lienzo.height = filas.length * 25 + 10;
            grafico = lienzo.getContext('2d');
            filas.forEach(function (f, i) {
                grafico.fillText(f.cells[1].innerText + ' (' + minutos[i] + ')', 5, i * 25 + 17);
                grafico.fillRect(160, i * 25 + 5, minutos[i] / maximo * 520, 16);
            });
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h2>Planilla de sueldos</h2>
        Gestión: <asp:TextBox ID="TextBox1" runat="server" />
        Mes: <asp:TextBox ID="TextBox2" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Consultar" OnClick="Button1_Click" /><br />
        <asp:Label ID="Label1" runat="server" />
        <asp:GridView ID="GridView1" runat="server" />
        <h2>Minutos de retraso por docente</h2>
        Desde: <asp:TextBox ID="TextBox3" runat="server" TextMode="Date" />
        Hasta: <asp:TextBox ID="TextBox4" runat="server" TextMode="Date" />
        <asp:Button ID="Button2" runat="server" Text="Consultar" OnClick="Button2_Click" /><br />
        <asp:GridView ID="GridView2" runat="server" />
        <canvas id="grafico" width="700" height="0"></canvas>
    </form>
</body>
</html>
