/*
 * Drives the attendance web site end to end through Sitio, which opens pages or posts a form as
 * name/value pairs after the page name, then exposes the resulting page name, HTML, alert text,
 * label text and grid rows. Each test makes its own docente, user or period from Sitio.Unico or a
 * random number, so its rows can be picked out of a shared database. Model classes on
 * ControlAsistenciaEntities seed groups and attendance directly and check what a page stored or
 * refused to store. Several tests hang on the clock: the current shift, today's date and a token
 * emailed to the docente that must change sixty seconds after each send.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Sistema_Asistencia;
using Sistema_Asistencia.Datos;
using Xunit;

// Cada trabajo del sitio, recorrido por sus páginas como lo hace un usuario.
public class SitioTests
{
    /// <summary>
    /// Maps an hour to the shift letter a group must carry for attendance to be accepted now: 10:59
    /// gives "M", 11:00 gives "T", 16:59 gives "T" and 17:00 gives "N".
    /// </summary>
    private static string Turno(DateTime fecha)
    {
        return fecha.Hour < 11 ? "M" : fecha.Hour < 17 ? "T" : "N";
    }

    [Fact]
    public void ElMarcoMuestraBannerMenuEInicio()
    {
        var sitio = new Sitio();
        // The root page is the frame set, so it must point its menu frame at Menu.aspx.
        Assert.Contains("src=\"Menu.aspx\"", sitio.Abrir(""));
        Assert.Contains("Sistema de Control de Asistencia Docente", sitio.Abrir("Banner.aspx"));
        Assert.Contains("Invitado", sitio.Abrir("Inicio.aspx"));
        var menu = sitio.Abrir("Menu.aspx");
        // Every .aspx under src except the menu itself must be linked from the menu, so a new page
        // fails this test until a link is added.
        foreach (var pagina in Directory.GetFiles(Path.Combine(Sitio.Raiz, "src"), "*.aspx").Select(Path.GetFileName).Where(p => p != "Menu.aspx"))
        {
            Assert.Contains("href=\"" + pagina + "\"", menu);
        }
    }

    [Fact]
    public void EntrarSegunElRolYSalir()
    {
        // A wrong password and an empty form give two different alerts; the test checks that they
        // stay distinct.
        var sitio = Sitio.Entrar("responsable", "mal");
        Assert.Equal("Usuario y contraseña incorrectos", sitio.Alerta);
        sitio.Enviar("Login.aspx", "TextBox1", "", "TextBox2", "", "Button1", "Ingresar");
        Assert.Equal("Todos los campos son Obligatorios", sitio.Alerta);

        sitio = Sitio.Entrar("responsable", "responsable123");
        Assert.Contains("Responsable", sitio.Html);
        sitio.Abrir("GenerarP.aspx");
        Assert.Equal("", sitio.Alerta);
        // After logout the same Sitio is sent to Login.aspx and loses access to GenerarP, which
        // shows the session is cleared and not just redirected.
        sitio.Enviar("Inicio.aspx", "btnLogout", "Cerrar sesión");
        Assert.Equal("Login.aspx", sitio.Pagina);
        sitio.Abrir("GenerarP.aspx");
        Assert.Equal("Acceso denegado", sitio.Alerta);

        // NuevoDocente(u) creates a docente whose login and password are both u and whose display
        // name is "Doc"+u+" Ap"+u, as the later asserts rely on.
        var u = Sitio.Unico();
        Sitio.NuevoDocente(u);
        sitio = Sitio.Entrar(u, u);
        Assert.Contains("Doc" + u + " Ap" + u, sitio.Html);
        sitio.Abrir("DocenteC.aspx");
        Assert.Equal("Acceso denegado", sitio.Alerta);
    }

    [Fact]
    public void DocentesRegistrarFiltrarEditarYEliminar()
    {
        var sitio = Sitio.Entrar("admin", "admin123");
        var ci = Sitio.Unico();
        // Only the first name is filled, which is enough to trigger the required-fields alert.
        sitio.Enviar("DocenteC.aspx", "TextBox1", "Rosa", "Button1", "Registrar");
        Assert.Equal("Todos los campos son obligatorios", sitio.Alerta);
        // The unique value serves as CI, email user and TextBox5, which keeps the row findable and
        // separate from other runs.
        sitio.Enviar("DocenteC.aspx", "TextBox1", "Rosa", "TextBox2", "Mamani", "TextBox3", ci, "TextBox4", ci + "@localhost",
            "TextBox5", ci, "TextBox6", ci, "Button1", "Registrar");
        Assert.Equal("DocenteV.aspx", sitio.Pagina);
        var anonimo = new Sitio();
        // The anonymous post uses CI ci+"x", so the database check below cannot be satisfied by
        // the row the admin just created.
        anonimo.Enviar("DocenteC.aspx", "TextBox1", "Rosa", "TextBox2", "Mamani", "TextBox3", ci + "x", "TextBox4", ci + "@localhost",
            "TextBox5", ci + "x", "TextBox6", ci, "Button1", "Registrar");
        Assert.Equal("Acceso denegado", anonimo.Alerta);
        Assert.False(new ControlAsistenciaEntities().Docentes.Any(d => d.ci == ci + "x"));
        anonimo.Enviar("DocenteV.aspx", "TextBox1", ci, "Button1", "Buscar");
        Assert.Empty(anonimo.Filas("GridView1"));

        sitio.Enviar("DocenteV.aspx", "TextBox1", ci, "Button1", "Buscar");
        // Cell 2 of a DocenteV grid row holds the first name.
        Assert.Equal("Rosa", Assert.Single(sitio.Filas("GridView1"))[2]);
        // Posting __EVENTTARGET and __EVENTARGUMENT imitates the grid's own Edit link for row 0;
        // the filter is resent so that row 0 is this docente and not some other one.
        sitio.Enviar("DocenteV.aspx", "TextBox1", ci, "__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Edit$0");
        Assert.Contains("value=\"Mamani\"", sitio.Html);
        sitio.Enviar("DocenteM.aspx", "TextBox1", "Rosa María", "TextBox2", "Mamani", "TextBox3", ci, "Button1", "Guardar");
        sitio.Enviar("DocenteV.aspx", "TextBox1", ci, "Button1", "Buscar");
        Assert.Equal("Rosa María", Assert.Single(sitio.Filas("GridView1"))[2]);

        sitio.Enviar("DocenteV.aspx", "TextBox1", ci, "__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Delete$0");
        Assert.Empty(sitio.Filas("GridView1"));
    }

    [Fact]
    public void GruposRegistrarFiltrarEditarYEliminar()
    {
        var u = Sitio.Unico();
        var docente = Sitio.NuevoDocente(u);
        var sitio = Sitio.Entrar("admin", "admin123");
        // Odd indices hold the values, so campos[1] is the name, campos[3] the quantity (TextBox2)
        // and campos[5] the shift; the steps below edit those slots in place.
        var campos = new[] { "TextBox1", "Algebra", "TextBox2", "abc", "ListBox1", "T", "ListBox2", docente.id_docente.ToString(),
            "TextBox3", "2026", "TextBox4", "3", "Button1", "Guardar" };
        sitio.Enviar("GrupoC.aspx", campos);
        Assert.Equal("Todos los campos son obligatorios o la cantidad, gestion y mes solo números.", sitio.Alerta);
        campos[3] = "30";
        sitio.Enviar("GrupoC.aspx", campos);
        Assert.Equal("GrupoV.aspx", sitio.Pagina);

        sitio.Enviar("GrupoV.aspx", "TextBox1", "Ap" + u, "Button1", "Buscar");
        // Skip(2) drops the first two cells, leaving name, quantity, shift, gestion, month and the
        // docente's full name.
        Assert.Equal(new[] { "Algebra", "30", "T", "2026", "3", "Doc" + u + " Ap" + u }, Assert.Single(sitio.Filas("GridView1")).Skip(2));
        sitio.Enviar("GrupoV.aspx", "TextBox1", "Ap" + u, "__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Edit$0");
        Assert.Contains("value=\"Algebra\"", sitio.Html);
        campos[3] = "abc";
        // GrupoM shows its validation message in the label, whereas GrupoC uses an alert.
        sitio.Enviar("GrupoM.aspx", campos);
        Assert.Equal("La cantidad, gestion y mes solo números.", sitio.Etiqueta);
        campos[3] = "30";
        campos[1] = "Algebra II";
        campos[5] = "N";
        sitio.Enviar("GrupoM.aspx", campos);
        sitio.Enviar("GrupoV.aspx", "TextBox1", "Ap" + u, "Button1", "Buscar");
        // Cells 2 and 4 are the name and the shift, the two fields changed by this edit.
        Assert.Equal(new[] { "Algebra II", "N" }, Assert.Single(sitio.Filas("GridView1")).Where((c, i) => i == 2 || i == 4));

        sitio.Enviar("GrupoV.aspx", "TextBox1", "Ap" + u, "__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Delete$0");
        Assert.Empty(sitio.Filas("GridView1"));
    }

    [Fact]
    public void DocenteMarcaAsistenciaConElTokenDelCorreo()
    {
        var u = Sitio.Unico();
        var docente = Sitio.NuevoDocente(u);
        var ahora = DateTime.Now;
        // The group is registered for this year, month and shift so that the docente has a class
        // at the moment the test marks attendance.
        new GruposModel(new ControlAsistenciaEntities()).RegistrarGrupo("G" + u, 10, Turno(ahora), docente.id_docente, ahora.Year, ahora.Month);

        var sitio = Sitio.Entrar(u, u);
        sitio.Enviar("Inicio.aspx", "Button1", "Marcar asistencia");
        Assert.Equal("Asistencia.aspx", sitio.Pagina);
        Assert.Equal("", sitio.Alerta);
        // The token is the text between the first and second colon of the last mail to that
        // address, trimmed.
        var token = Sitio.Correo(u + "@localhost").Split(':')[1].Trim();
        sitio.Enviar("Asistencia.aspx", "TextBox2", "malo", "Button1", "Marcar");
        Assert.Equal("Tokken incorrecto", sitio.Etiqueta);
        sitio.Enviar("Asistencia.aspx", "TextBox2", token, "TextBox1", "a tiempo", "Button1", "Marcar");
        Assert.Equal("Asistencia Marcada", sitio.Alerta);
        // Single also proves that exactly one attendance row exists for this docente.
        var asistencia = new ControlAsistenciaEntities().Asistencias.Single(a => a.id_docente == docente.id_docente);
        Assert.Equal(DateTime.Today, asistencia.fecha);
        Assert.Equal("a tiempo", asistencia.observacion);
        // A second post with the same valid token is refused as a duplicate for the group.
        sitio.Enviar("Asistencia.aspx", "TextBox2", token, "Button1", "Marcar");
        Assert.Equal("Ya marcó asistencia para este grupo", sitio.Etiqueta);

        var sinGrupo = Sitio.Unico();
        Sitio.NuevoDocente(sinGrupo);
        sitio = Sitio.Entrar(sinGrupo, sinGrupo);
        // Opening the page sends this docente's token mail, which the next line reads.
        sitio.Abrir("Asistencia.aspx");
        sitio.Enviar("Asistencia.aspx", "TextBox2", Sitio.Correo(sinGrupo + "@localhost").Split(':')[1].Trim(), "Button1", "Marcar");
        Assert.Equal("Ud no tiene materia a esta hora", sitio.Etiqueta);

        var desdeFuera = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/Asistencia.aspx");
        desdeFuera.ServicePoint.BindIPEndPointDelegate = (punto, remoto, intentos) => new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0);
        Assert.Contains("No se encuentra en la Universidad", new StreamReader(desdeFuera.GetResponse().GetResponseStream()).ReadToEnd());
    }

    [Fact]
    public void ElTokenCambiaSesentaSegundosDespuesDeCadaEnvio()
    {
        var u = Sitio.Unico();
        var docente = Sitio.NuevoDocente(u);
        var sitio = Sitio.Entrar(u, u);
        // Two rounds check that the token changes after every send and not just the first; the
        // test therefore runs for more than two minutes.
        for (int vez = 0; vez < 2; vez++)
        {
            sitio.Abrir("Asistencia.aspx");
            var token = Sitio.Correo(u + "@localhost").Split(':')[1].Trim();
            // 63 seconds is the sixty-second window plus a margin.
            Thread.Sleep(TimeSpan.FromSeconds(63));
            Assert.NotEqual(token, new DocentesModel(new ControlAsistenciaEntities()).ObtenerPorId(docente.id_docente).token);
        }
    }

    [Fact]
    public void AsistenciasListarFiltrarJustificarYEliminar()
    {
        var u = Sitio.Unico();
        var docente = Sitio.NuevoDocente(u);
        // A fixed period and night shift are used, so the group can be fetched again by its data
        // to obtain id_grupo for the attendance row.
        new GruposModel(new ControlAsistenciaEntities()).RegistrarGrupo("G" + u, 10, "N", docente.id_docente, 2026, 1);
        var grupo = new GruposModel(new ControlAsistenciaEntities()).ObtenerporDatos(docente.id_docente, 2026, 1, "N");
        new AsistenciaModel(new ControlAsistenciaEntities()).RegistrarAsistencia(grupo.id_grupo, "");
        // Returns the index of the first grid row that contains the docente's full name, or -1 if
        // there is none; Edit$ and Delete$ below use that index.
        Func<Sitio, int> fila = s => s.Filas("GridView1").FindIndex(f => f.Contains("Doc" + u + " Ap" + u));

        var sitio = Sitio.Entrar("responsable", "responsable123");
        sitio.Abrir("AsistenciaJ.aspx");
        Assert.True(fila(sitio) >= 0);
        // Filtering on yesterday must hide the row, which was recorded today.
        sitio.Enviar("AsistenciaJ.aspx", "TextBox1", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "Button1", "Filtrar");
        Assert.Equal(-1, fila(sitio));
        sitio.Enviar("AsistenciaJ.aspx", "TextBox1", "abc", "Button1", "Filtrar");
        Assert.Equal("Ingrese una fecha válida", sitio.Alerta);
        var admin = Sitio.Entrar("admin", "admin123");
        admin.Abrir("AsistenciaJ.aspx");
        // The admin's listing does not show the row, and the admin's justification post is denied,
        // so this page belongs to the responsable role.
        Assert.Equal(-1, fila(admin));
        admin.Enviar("AsistenciaJ1.aspx", "TextBox1", "Enfermedad", "Button1", "Justificar");
        Assert.Equal("Acceso denegado", admin.Alerta);
        sitio.Enviar("AsistenciaJ.aspx", "TextBox1", DateTime.Today.ToString("yyyy-MM-dd"), "Button1", "Filtrar");
        // The grid is refiltered to today first, so the index from fila matches the rows the page
        // posts back against.
        sitio.Enviar("AsistenciaJ.aspx", "__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Edit$" + fila(sitio));
        Assert.Equal("AsistenciaJ1.aspx", sitio.Pagina);
        sitio.Enviar("AsistenciaJ1.aspx", "TextBox1", "", "Button1", "Justificar");
        Assert.Equal("La justificacion es obligatoria", sitio.Etiqueta);
        sitio.Enviar("AsistenciaJ1.aspx", "TextBox1", "Enfermedad", "Button1", "Justificar");
        Assert.Equal("AsistenciaJ.aspx", sitio.Pagina);
        // The justified row shows a checked box, then the justification text, then the docente's
        // name, in this exact markup order.
        Assert.Contains("checked=\"checked\" /></span></td><td>Enfermedad</td><td>Doc" + u, sitio.Html);

        sitio.Enviar("AsistenciaJ.aspx", "__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Delete$" + fila(sitio));
        Assert.Equal(-1, fila(sitio));
        Assert.False(new ControlAsistenciaEntities().Asistencias.Any(a => a.id_docente == docente.id_docente));
    }

    [Fact]
    public void PlanillaGenerarUnaVezConsultarYEliminar()
    {
        var u = Sitio.Unico();
        var docente = Sitio.NuevoDocente(u);
        // Random.Next(5000) gives 0 to 4999, so gestion falls between 3000 and 7999, a period that
        // no other test uses.
        var gestion = (3000 + new Random().Next(5000)).ToString();
        new GruposModel(new ControlAsistenciaEntities()).RegistrarGrupo("G" + u, 20, "M", docente.id_docente, int.Parse(gestion), 4);
        var sitio = Sitio.Entrar("responsable", "responsable123");
        var anonimo = new Sitio();
        anonimo.Enviar("GenerarP.aspx", "TextBox1", gestion, "TextBox2", "4", "TextBox3", "0.5", "Button1", "Generar");
        // The anonymous Generar post must leave no planilla behind.
        Assert.False(new SueldoModel(new ControlAsistenciaEntities()).ExistePlanilla(int.Parse(gestion), 4));

        sitio.Enviar("ConsultasP.aspx", "TextBox1", gestion, "TextBox2", "4", "Button1", "Consultar");
        Assert.Equal("No existe la planilla para este periodo", sitio.Etiqueta);
        sitio.Enviar("GenerarP.aspx", "TextBox1", gestion, "TextBox2", "4", "TextBox3", "abc", "Button1", "Generar");
        Assert.Equal("Por favor ingrese valores válidos para la gestión, mes y factor de descuento.", sitio.Etiqueta);
        sitio.Enviar("GenerarP.aspx", "TextBox1", gestion, "TextBox2", "4", "TextBox3", "0.5", "Button1", "Generar");
        Assert.Equal("¡Planilla Generada Exitosamente!", sitio.Etiqueta);
        // Generating a second time for the same period is refused.
        sitio.Enviar("GenerarP.aspx", "TextBox1", gestion, "TextBox2", "4", "TextBox3", "0.5", "Button1", "Generar");
        Assert.Equal("Ya se genero la planilla para este periodo", sitio.Etiqueta);

        sitio.Enviar("ConsultasP.aspx", "TextBox1", gestion, "TextBox2", "4", "Button1", "Consultar");
        // Cell 1 is the docente's name and cell 4 is the amount computed for this group.
        Assert.Contains(sitio.Filas("GridView1"), f => f[1] == "Doc" + u + " Ap" + u && f[4] == "1500");
        anonimo.Enviar("ConsultasP.aspx", "TextBox1", gestion, "TextBox2", "4", "Button1", "Consultar");
        Assert.Empty(anonimo.Filas("GridView1"));

        sitio.Enviar("GenerarP.aspx", "TextBox1", gestion, "TextBox2", "4", "Button2", "Eliminar");
        Assert.Equal("¡Planilla Eliminada Exitosamente!", sitio.Etiqueta);
        // Deleting twice reports no planilla, in wording that differs from the Consultar message.
        sitio.Enviar("GenerarP.aspx", "TextBox1", gestion, "TextBox2", "4", "Button2", "Eliminar");
        Assert.Equal("No existe planilla para este periodo", sitio.Etiqueta);
    }

    [Fact]
    public void ConsultaDeRetrasosPorDocenteSeDibuja()
    {
        var u = Sitio.Unico();
        var docente = Sitio.NuevoDocente(u);
        // A random year between 1900 and 1999 keeps this delay row apart from other attendance
        // data in the date filter.
        var fecha = new DateTime(1900 + new Random().Next(100), 6, 15);
        var db = new ControlAsistenciaEntities();
        // The row is added without a group, so the delay query must work from id_docente alone.
        db.Asistencias.Add(new Asistencias { fecha = fecha, minutos_retraso = 7, id_docente = docente.id_docente });
        db.SaveChanges();

        var sitio = Sitio.Entrar("responsable", "responsable123");
        sitio.Enviar("ConsultasP.aspx", "TextBox3", fecha.ToString("yyyy-MM-dd"), "TextBox4", fecha.ToString("yyyy-MM-dd"), "Button2", "Consultar");
        // Each GridView2 row is compared cell by cell with the docente's id, first name and delay
        // minutes.
        Assert.Contains(new[] { docente.id_docente.ToString(), "Doc" + u, "7" }, sitio.Filas("GridView2"));
        Assert.Contains("populateChart();", sitio.Html);
    }

    [Fact]
    public void PersonalCambiaYRecuperaSuContrasena()
    {
        var u = Sitio.Unico();
        new UsuarioModel(new ControlAsistenciaEntities()).RegistrarUsuario("Personal " + u, u, "clave1", u + "@localhost", "A");
        var sitio = Sitio.Entrar(u, "clave1");
        Assert.Contains("Personal " + u, sitio.Html);

        // These checks run in order: missing fields, new passwords that don't match, a wrong
        // current password and then success; only the last one changes the stored password.
        sitio.Enviar("CambiarPwd.aspx", "TextBox1", u, "Button1", "Cambiar");
        Assert.Equal("Todos los campos son Obligatorios", sitio.Alerta);
        sitio.Enviar("CambiarPwd.aspx", "TextBox1", u, "TextBox2", "clave1", "TextBox3", "clave2", "TextBox4", "otra", "Button1", "Cambiar");
        Assert.Equal("Las nuevas contraseñas no coinciden", sitio.Alerta);
        sitio.Enviar("CambiarPwd.aspx", "TextBox1", u, "TextBox2", "mala", "TextBox3", "clave2", "TextBox4", "clave2", "Button1", "Cambiar");
        Assert.Equal("Usuario y contraseña incorrectos", sitio.Alerta);
        sitio.Enviar("CambiarPwd.aspx", "TextBox1", u, "TextBox2", "clave1", "TextBox3", "clave2", "TextBox4", "clave2", "Button1", "Cambiar");
        Assert.Equal("Contraseña Actualizada", sitio.Alerta);
        // A fresh login with clave2 confirms that the change was saved.
        Assert.Contains("Personal " + u, Sitio.Entrar(u, "clave2").Html);

        sitio.Enviar("Recuperar.aspx", "TextBox1", u, "TextBox2", "otro@localhost", "Button1", "Enviar");
        Assert.Equal("Los datos no coinciden", sitio.Alerta);
        sitio.Enviar("Recuperar.aspx", "TextBox1", u, "TextBox2", u + "@localhost", "Button1", "Enviar");
        Assert.Equal("Su nueva contraseña fue enviada por email", sitio.Alerta);
        var nueva = Sitio.Correo(u + "@localhost").Split(':')[1].Trim();
        Assert.Contains("Personal " + u, Sitio.Entrar(u, nueva).Html);

        var sinCorreo = Sitio.Unico();
        // The email stored for this user is the bare login, which is not a mail address, so
        // sending the recovery mail throws.
        new UsuarioModel(new ControlAsistenciaEntities()).RegistrarUsuario("Personal " + sinCorreo, sinCorreo, "clave1", sinCorreo, "A");
        Assert.ThrowsAny<Exception>(() => sitio.Enviar("Recuperar.aspx", "TextBox1", sinCorreo, "TextBox2", sinCorreo, "Button1", "Enviar"));
        // The old password still works, so a failed send leaves the password unchanged.
        Assert.Contains("Personal " + sinCorreo, Sitio.Entrar(sinCorreo, "clave1").Html);
    }
}
