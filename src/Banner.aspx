<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Banner.aspx.cs" Inherits="Sistema_Asistencia.Banner" %>
<!DOCTYPE html>
<html>
<body>
    <h1>Sistema de Control de Asistencia Docente</h1>
</body>
</html>
