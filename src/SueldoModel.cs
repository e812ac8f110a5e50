/*
 * Builds and reads the monthly payroll. generarPlanilla finds the teachers with groups in a
 * gestion and mes; for each, it takes the base pay from CalcularHaberBasico, subtracts late
 * minutes from TotalMinutosRetraso times a factor, and adds a Sueldos row. All rows are written by
 * one SaveChanges. It adds rows without looking for existing ones, so ExistePlanilla and
 * EliminarPlanilla serve to check or clear a period first. ListarSueldos joins stored rows with
 * teacher names.
 */
using Sistema_Asistencia.Datos;
using System.Collections.Generic;
using System.Linq;

namespace Sistema_Asistencia
{
    public class SueldoModel
    {
        /// <summary>
        /// One context is shared by all methods; rows added in generarPlanilla stay pending until
        /// its SaveChanges.
        /// </summary>
        private ControlAsistenciaEntities db;

        public SueldoModel(ControlAsistenciaEntities db)
        {
            this.db = db;
        }

        // Genera la planilla de sueldos para una gestión y mes dados
        public void generarPlanilla(int gestion, int mes, decimal factorDescuento)
        {
            // Obtener docentes que tienen grupos en esa gestión y mes
            var docentes = db.Grupos.Join(db.Docentes,
                                          grupo => grupo.id_docente,
                                          docente => docente.id_docente,
                                          (grupo, docente) => new { grupo, docente })
                                    .Where(h => h.grupo.gestion == gestion && h.grupo.mes == mes)
                                    .Select(h => h.docente)
                                    .Distinct()
                                    .ToList();

            // Distinct leaves one entry per teacher, even one with several groups. Example: groups
            // of 10 and 30 students give 1000 + 2000 = 3000; 45 unjustified minutes at factor 2.5
            // give 112.5, leaving 2887.5. Nothing keeps the result above zero.
            foreach (var docente in docentes)
            {
                // Calcular haber básico en base a grupos
                decimal haberBasico = CalcularHaberBasico(docente.id_docente, gestion, mes);

                // Calcular total de minutos de retraso
                int totalMinutos = TotalMinutosRetraso(docente.id_docente, gestion, mes);

                // Calcular descuento
                decimal descuento = totalMinutos * factorDescuento;

                // Calcular líquido pagable
                decimal liquidoPagable = haberBasico - descuento;

                // Guardar en tabla sueldos
                var sueldo = new Sueldos
                {
                    id_docente = docente.id_docente,
                    gestion = gestion,
                    mes = mes,
                    haber_basico = haberBasico,
                    descuento = descuento,
                    liquido_pagable = liquidoPagable
                };

                db.Sueldos.Add(sueldo);
            }

            // Guardar cambios en BD
            db.SaveChanges();
        }

        // Calcula el total de minutos de retraso de un docente en un mes
        public int TotalMinutosRetraso(int idDocente, int gestion, int mes)
        {
            // The date's year is compared with gestion, so this matches only when gestion holds a
            // calendar year; ToList loads the rows and the sum runs in memory.
            var asistencias = db.Asistencias
                .Where(a => a.id_docente == idDocente &&
                            a.fecha.Value.Year == gestion &&
                            a.fecha.Value.Month == mes)
                .ToList();

            int totalMinutos = 0;
            foreach (var asistencia in asistencias)
            {
                // Only rows whose justificacion equals false add minutes and all others add none;
                // a null minutos_retraso counts as 0.
                if (asistencia.justificacion == false)
                {
                    totalMinutos += asistencia.minutos_retraso ?? 0;
                }
            }

            return totalMinutos;
        }

        // Calcula el haber básico de un docente en base a sus grupos
        public decimal CalcularHaberBasico(int idDocente, int gestion, int mes)
        {
            decimal haberBasico = 0;

            var grupos = db.Grupos
                           .Where(g => g.id_docente == idDocente && g.gestion == gestion && g.mes == mes)
                           .ToList();

            foreach (var grupo in grupos)
            {
                decimal montoGrupo = 0;
                // A null enrollment counts as 0, which lands in the lowest band.
                int estudiantes = grupo.estudiantes_matriculados ?? 0;

                // Bands per group are under 15 students for 1000, 15 to 24 for 1500, and 25 or
                // more for 2000; so 14 gives 1000, 15 gives 1500 and 25 gives 2000.
                if (estudiantes < 15)
                {
                    montoGrupo = 1000;
                }
                else if (estudiantes < 25)
                {
                    montoGrupo = 1500;
                }
                else
                {
                    montoGrupo = 2000;
                }

                haberBasico += montoGrupo;
            }

            return haberBasico;
        }

        // Lista todos los sueldos registrados
        public List<Sueldolist> ListarSueldos()
        {
            // Inner join over all periods: sueldos whose teacher is missing are left out.
            var lista = (from s in db.Sueldos
                         join d in db.Docentes
                         on s.id_docente equals d.id_docente
                         select new Sueldolist
                         {
                             ID = s.id_sueldos,
                             NombreCompleto = d.nombre + " " + d.apellido,
                             Gestion = s.gestion,
                             Mes = s.mes,
                             HaberBasico = s.haber_basico,
                             Descuento = s.descuento,
                             LiquidoPagable = s.liquido_pagable
                         }).ToList();

            return lista;
        }
        public bool ExistePlanilla(int gestion, int mes)
        {
            return db.Sueldos.Any(s => s.gestion == gestion && s.mes == mes);
        }

        // Eliminar planilla de sueldos de una gestión y mes
        public void EliminarPlanilla(int gestion, int mes)
        {
            // Rows are loaded before removal and SaveChanges deletes them at once; an empty period
            // removes nothing.
            var registros = db.Sueldos.Where(s => s.gestion == gestion && s.mes == mes).ToList();
            db.Sueldos.RemoveRange(registros);
            db.SaveChanges();
        }

        // Clase interna para mostrar sueldos con información del docente
        public class Sueldolist
        {
            /// <summary>
            /// Shape filled by ListarSueldos; NombreCompleto is nombre and apellido joined by a
            /// space.
            /// </summary>
            public int ID { get; set; }
            public string NombreCompleto { get; set; }
            public int Gestion { get; set; }
            public int Mes { get; set; }
            public decimal HaberBasico { get; set; }
            public decimal Descuento { get; set; }
            public decimal LiquidoPagable { get; set; }
        }


    }
}
