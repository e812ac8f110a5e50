/*
 * Exercises the salary, attendance and group models against the live database. Each test builds
 * its own teachers with Sitio's unique names and picks random or unusual years, which keeps rows
 * left by other tests and runs out of its queries. The helpers write through one fresh context and
 * read back through another, so the assertions see stored rows. The assembly attribute in Sitio
 * runs these tests one at a time.
 */
using System;
using System.Linq;
using Sistema_Asistencia;
using Sistema_Asistencia.Datos;
using Xunit;

// Las reglas de los modelos, contra la base de datos.
public class ModelosTests
{
    private static readonly Random Azar = new Random();

    private static ControlAsistenciaEntities Db()
    {
        return new ControlAsistenciaEntities();
    }

    /// <summary>
    /// The group is read back by its unique name to get the id the database assigned.
    /// </summary>
    private static Grupos NuevoGrupo(Docentes docente, int estudiantes, string turno, int gestion, int mes)
    {
        var nombre = "G" + Sitio.Unico();
        new GruposModel(Db()).RegistrarGrupo(nombre, estudiantes, turno, docente.id_docente, gestion, mes);
        return Db().Grupos.Single(g => g.nombre == nombre);
    }

    private static void NuevaAsistencia(Docentes docente, DateTime fecha, int? minutos, bool justificada = false, int? idGrupo = null)
    {
        var db = Db();
        db.Asistencias.Add(new Asistencias { fecha = fecha, minutos_retraso = minutos, justificacion = justificada, id_docente = docente.id_docente, id_grupo = idGrupo });
        db.SaveChanges();
    }

    [Fact]
    public void PlanillaConHaberPorTramosYDescuentoPorRetrasosSinJustificar()
    {
        // A year from 3000 to 7999 keeps this month's payroll limited to the three teachers made
        // here.
        var gestion = 3000 + Azar.Next(5000);
        var a = Sitio.NuevoDocente(Sitio.Unico());
        var b = Sitio.NuevoDocente(Sitio.Unico());
        var otroMes = Sitio.NuevoDocente(Sitio.Unico());
        foreach (var estudiantes in new[] { 14, 15, 24, 25 })
        {
            NuevoGrupo(a, estudiantes, "M", gestion, 2);
        }
        NuevoGrupo(b, 10, "T", gestion, 2);
        NuevoGrupo(b, 10, "N", gestion, 2);
        NuevoGrupo(otroMes, 10, "M", gestion, 3);
        NuevaAsistencia(a, new DateTime(gestion, 2, 1), 10);
        NuevaAsistencia(a, new DateTime(gestion, 2, 2), 30, true);
        NuevaAsistencia(a, new DateTime(gestion, 2, 3), null);
        NuevaAsistencia(a, new DateTime(gestion, 3, 1), 50);

        var modelo = new SueldoModel(Db());
        // Expected tiers: 14 students earn 1000, 15 and 24 earn 1500, and 25 earns 2000, for 6000
        // in all; only the 10 unjustified February minutes count, not the justified 30, the null
        // day or March's 50.
        Assert.Equal(1000 + 1500 + 1500 + 2000, modelo.CalcularHaberBasico(a.id_docente, gestion, 2));
        Assert.Equal(10, modelo.TotalMinutosRetraso(a.id_docente, gestion, 2));
        // At 0.5 per minute, the discount is 10 × 0.5 = 5 and the net pay is 6000 − 5 = 5995.
        modelo.generarPlanilla(gestion, 2, 0.5m);

        var planilla = Db().Sueldos.Where(s => s.gestion == gestion && s.mes == 2).ToList();
        // otroMes is absent because its only group is in March; b appears even though it has
        // groups but no attendance.
        Assert.Equal(new[] { a.id_docente, b.id_docente }, planilla.Select(s => s.id_docente).OrderBy(id => id));
        var deA = planilla.Single(s => s.id_docente == a.id_docente);
        Assert.Equal(new[] { 6000m, 5m, 5995m }, new[] { deA.haber_basico, deA.descuento, deA.liquido_pagable });
    }

    [Fact]
    public void RetrasosPorDocenteEntreFechasInclusivas()
    {
        var a = Sitio.NuevoDocente(Sitio.Unico());
        var fuera = Sitio.NuevoDocente(Sitio.Unico());
        var inicio = new DateTime(1800 + Azar.Next(100), 5, 10);
        NuevaAsistencia(a, inicio, 5);
        NuevaAsistencia(a, inicio.AddDays(2), null);
        NuevaAsistencia(a, inicio.AddDays(2), 4);
        NuevaAsistencia(a, inicio.AddDays(3), 100);
        NuevaAsistencia(fuera, inicio.AddDays(-1), 9);

        // Both ends are inclusive: day 0 gives 5 and day 2 gives 4, and its null row adds nothing,
        // for 9 in all; day 3 and the other teacher's day −1 fall outside.
        var lista = new AsistenciaModel(Db()).ObtenerAsistenciasPorDocente(inicio, inicio.AddDays(2));
        var deA = Assert.Single(lista, x => x.IdDocente == a.id_docente);
        Assert.Equal(new object[] { a.nombre, 9 }, new object[] { deA.NombreDocente, deA.MinutosRetrasoAcumulados });
        Assert.DoesNotContain(lista, x => x.IdDocente == fuera.id_docente);
    }

    [Fact]
    public void ListarAsistenciaConYSinFecha()
    {
        var a = Sitio.NuevoDocente(Sitio.Unico());
        var grupo = NuevoGrupo(a, 10, "M", 2026, 5);
        var fecha = new DateTime(1700 + Azar.Next(100), 1, 2);
        NuevaAsistencia(a, fecha, 3, false, grupo.id_grupo);
        NuevaAsistencia(a, fecha.AddDays(1), 4, false, grupo.id_grupo);
        var modelo = new AsistenciaModel(Db());

        // An empty date lists every row; a yyyy-MM-dd date keeps that day only and labels the
        // group with its name, year and month.
        Assert.Equal(2, modelo.ListarAsistencia("").Count(x => x.Docente == a.nombre + " " + a.apellido));
        var delDia = Assert.Single(modelo.ListarAsistencia(fecha.ToString("yyyy-MM-dd")), x => x.Docente == a.nombre + " " + a.apellido);
        Assert.Equal(grupo.nombre + " - 2026 - Mes 5", delDia.Grupo);
        Assert.Equal(3, modelo.ObtenerPorId(delDia.IdAsistencia).minutos_retraso);
    }

    [Fact]
    public void ListarGruposDaDocenteGrupoYTurnoEnOrden()
    {
        var u = Sitio.Unico();
        var grupo = NuevoGrupo(Sitio.NuevoDocente(u), 10, "T", 2026, 1);
        var lista = new GruposModel(Db()).ListarGrupos().Cast<GrupoInfo>().ToList();
        // The label joins name, surname, group name and shift, and the list must already be in
        // that text's order.
        Assert.Equal("Doc" + u + " Ap" + u + " - " + grupo.nombre + " - T", lista.Single(g => g.ID == grupo.id_grupo).InfoGrupo);
        Assert.Equal(lista.Select(g => g.InfoGrupo).OrderBy(t => t), lista.Select(g => g.InfoGrupo));
    }

    [Fact]
    public void MinutosDeRetrasoSegunElTurnoNuncaNegativos()
    {
        var a = Sitio.NuevoDocente(Sitio.Unico());
        foreach (var (turno, hora) in new[] { ("M", 8), ("T", 13), ("N", 19) })
        {
            var grupo = NuevoGrupo(a, 10, turno, 2026, 1);
            new AsistenciaModel(Db()).RegistrarAsistencia(grupo.id_grupo, "");
            var registro = Db().Asistencias.Single(r => r.id_grupo == grupo.id_grupo);
            // Shifts start at 8, 13 and 19 hours; the delay is the recorded time minus that start,
            // never below zero, and the range also accepts one minute less.
            var esperado = Math.Max(0, (int)(registro.hora.Value - TimeSpan.FromHours(hora)).TotalMinutes);
            Assert.InRange(registro.minutos_retraso.Value, Math.Max(0, esperado - 1), esperado);
        }

        // An unknown shift must throw ArgumentException and store no attendance row.
        var invalido = NuevoGrupo(a, 10, "X", 2026, 1);
        Assert.Throws<ArgumentException>(() => new AsistenciaModel(Db()).RegistrarAsistencia(invalido.id_grupo, ""));
        Assert.False(Db().Asistencias.Any(r => r.id_grupo == invalido.id_grupo));
    }
}
