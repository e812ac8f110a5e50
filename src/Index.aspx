<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Index.aspx.cs" Inherits="Sistema_Asistencia.Index" %>
<html>
<head>
    <title>Sistema de Control de Asistencia</title>
</head>
<frameset rows="80,*">
    <frame src="Banner.aspx" name="banner" scrolling="no" />
    <frameset cols="220,*">
        <frame src="Menu.aspx" name="menu" />
        <frame src="Inicio.aspx" name="contenido" />
    </frameset>
</frameset>
</html>
