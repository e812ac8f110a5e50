<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Menu.aspx.cs" Inherits="Sistema_Asistencia.Menu" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <a href="Inicio.aspx" target="contenido">Inicio</a><br />
        <a href="Login.aspx" target="contenido">Iniciar sesión</a><br />
        <a href="Asistencia.aspx" target="contenido">Marcar asistencia</a><br />
        <a href="DocenteC.aspx" target="contenido">Registrar docente</a><br />
        <a href="DocenteV.aspx" target="contenido">Docentes</a><br />
        <a href="DocenteM.aspx" target="contenido">Modificar docente</a><br />
        <a href="GrupoC.aspx" target="contenido">Registrar grupo</a><br />
        <a href="GrupoV.aspx" target="contenido">Grupos</a><br />
        <a href="GrupoM.aspx" target="contenido">Modificar grupo</a><br />
        <a href="AsistenciaJ.aspx" target="contenido">Asistencias</a><br />
        <a href="AsistenciaJ1.aspx" target="contenido">Justificar asistencia</a><br />
        <a href="GenerarP.aspx" target="contenido">Planilla de sueldos</a><br />
        <a href="ConsultasP.aspx" target="contenido">Consultas</a><br />
        <a href="CambiarPwd.aspx" target="contenido">Cambiar contraseña</a><br />
        <a href="Recuperar.aspx" target="contenido">Recuperar contraseña</a><br />
        <a href="Index.aspx" target="_top">Página principal</a><br />
        <a href="Banner.aspx" target="contenido">Banner</a><br />
    </form>
</body>
</html>
