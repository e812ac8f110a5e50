using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Sistema_Asistencia.Datos;
namespace Sistema_Asistencia
{
    /// <summary>
    /// Wraps a caller-supplied context; every write method saves immediately instead of batching.
    /// </summary>
    public class AsistenciaModel
    {
        private ControlAsistenciaEntities db;

        public AsistenciaModel(ControlAsistenciaEntities db)
        {
            this.db = db;
        }
        public Asistencias ObtenerPorId(int idAsistencia)
        {
            return db.Asistencias.FirstOrDefault(a => a.id_asistencia == idAsistencia);
        }

        public void RegistrarAsistencia(int id_grupo,string observacion)
        {
            // Obtener el grupo correspondiente (incluye el docente)
            Grupos grupo = db.Grupos.FirstOrDefault(g => g.id_grupo == id_grupo);

            // Registrar la fecha y hora actuales
            TimeSpan horaActual = DateTime.Now.TimeOfDay;
            // Throws ArgumentException when the group's shift is not M, T or N in any letter case,
            // so nothing is saved for such a group.
            TimeSpan horaLimite = ObtenerHoraLimiteTurno(grupo.turno);
            // Late minutes are whole minutes past the shift start, truncated toward zero: arriving
            // at 08:17:50 on shift "M" gives 17; arriving at 07:59:30 gives 0 after the clamp
            // below.
            int minutosRetraso = (int)(horaActual - horaLimite).TotalMinutes;
            if (minutosRetraso < 0)
            {
                minutosRetraso = 0; // No mostrar retraso negativo si es antes de la hora límite
            }

            // Crear una nueva instancia de Asistencias y guardarla en la base de datos
            Asistencias nuevaAsistencia = new Asistencias
            {
                fecha = DateTime.Parse(DateTime.Now.ToShortDateString()),
                hora = DateTime.Now.TimeOfDay,
                minutos_retraso = minutosRetraso,
                justificacion = false,
                observacion = observacion,
                id_docente = grupo.id_docente,
                id_grupo =grupo.id_grupo
            };

            db.Asistencias.Add(nuevaAsistencia);
            db.SaveChanges();
        }

        /// <summary>
        /// Both bounds are inclusive. Teachers with no record in the range do not appear in the
        /// result, and null late minutes count as 0 in each total.
        /// </summary>
        public List<AsistenciaPorDocente> ObtenerAsistenciasPorDocente(DateTime fechaInicio, DateTime fechaFin)
        {
            // Realizar la consulta LINQ para obtener las asistencias por cada docente en el rango de fechas especificado
            var asistenciasPorDocente = db.Asistencias
                .Join(db.Docentes,
                      asistencia => asistencia.id_docente,
                      docente => docente.id_docente,
                      (asistencia, docente) => new { asistencia, docente })
                .Where(ad => ad.asistencia.fecha >= fechaInicio && ad.asistencia.fecha <= fechaFin)
                .GroupBy(ad => new { ad.asistencia.id_docente, ad.docente.nombre },
                         ad => ad.asistencia,
                         (key, group) => new AsistenciaPorDocente
                         {
                             IdDocente = (int)key.id_docente,
                             NombreDocente = key.nombre,
                             MinutosRetrasoAcumulados = group.Sum(a => a.minutos_retraso ?? 0)
                         })
                .ToList();

            return asistenciasPorDocente;
        }


        private TimeSpan ObtenerHoraLimiteTurno(string turno)
        {
            // Matching is case-insensitive, so "m" and "M" both map to 08:00. A null shift throws
            // here before the switch is reached.
            switch (turno.ToUpper())
            {
                case "M":
                    return new TimeSpan(8, 0, 0); // 08:00 AM
                case "T":
                    return new TimeSpan(13, 0, 0); // 01:00 PM
                case "N":
                    return new TimeSpan(19, 0, 0); // 07:00 PM
                default:
                    throw new ArgumentException("El turno ingresado es inválido");
            }
        }
        /// <summary>
        /// Compares against the date part only, so any time of day in the argument is ignored.
        /// </summary>
        public bool ExisteAsistencia(DateTime fecha, int idGrupo)
        {
            // Verificar si ya se ha registrado una asistencia para la fecha y el grupo especificados
            return db.Asistencias.Any(a => a.fecha == fecha.Date && a.id_grupo == idGrupo);
        }

        /// <summary>
        /// Removes the record permanently. The record must exist in the database.
        /// </summary>
        public void EliminarAsistencia(int idAsistencia)
        {
            // Buscar la asistencia por su ID
            Asistencias asistencia = db.Asistencias.Find(idAsistencia);

            // Eliminar la asistencia del contexto de la base de datos
            db.Asistencias.Remove(asistencia);

            // Guardar los cambios en la base de datos
            db.SaveChanges();
        }
        public void EditarAsistencia(int idAsistencia,string observacion)
        {
            // Buscar la asistencia por su ID
            Asistencias asistencia = db.Asistencias.Find(idAsistencia);
            // Editing always marks the record as justified; there is no path that clears the
            // justification.
            asistencia.justificacion = true;
            asistencia.observacion = observacion;
            db.SaveChanges();
        }
        public List<AsistenciaDTO> ListarAsistencia(string fecha)
        {
            DateTime? fechaFiltro = null;

            // Verificar si se proporcionó una fecha
            if (!string.IsNullOrEmpty(fecha))
            {
                // Parsing uses the server's current culture, so the same text can yield a
                // different date on another machine; unparseable text throws FormatException.
                fechaFiltro = DateTime.Parse(fecha);
            }

            var query = from a in db.Asistencias
                        join d in db.Docentes on a.id_docente equals d.id_docente
                        join g in db.Grupos on a.id_grupo equals g.id_grupo
                        select new AsistenciaDTO
                        {
                            IdAsistencia = a.id_asistencia,
                            Fecha = a.fecha ??  default(DateTime),
                            Hora = a.hora ?? default(TimeSpan),
                            MinutosRetraso = a.minutos_retraso ?? 0,
                            Justificacion = a.justificacion,
                            Observacion = a.observacion,
                            Docente = d.nombre + " " + d.apellido,
                            Grupo = g.nombre + " - " + g.gestion + " - Mes " + g.mes
                        };

            // Aplicar el filtro por fecha solo si se proporcionó una fecha
            if (fechaFiltro.HasValue)
            {
                // Records match only when their stored date equals the parsed value exactly, so a
                // filter string carrying a time of day matches nothing unless that time is
                // midnight.
                query = query.Where(a => a.Fecha == fechaFiltro.Value);
            }
            return query.ToList();
        }
        
    }
    
    public class AsistenciaPorDocente
    {
        public int IdDocente { get; set; }
        public string NombreDocente { get; set; }
        public int MinutosRetrasoAcumulados { get; set; }
    }
    public class AsistenciaDTO
    {
        public int IdAsistencia { get; set; } // ASISTENCIAID
        public DateTime Fecha { get; set; } // FECHA
        public TimeSpan Hora { get; set; } // HORA
        public int MinutosRetraso { get; set; } // MINUTOSDERETRASO
        public bool Justificacion { get; set; } // JUSTIFICACION
        public string Observacion { get; set; } // OBSERVACION
        public string Docente { get; set; } // DOCENTE
        public string Grupo { get; set; } // GRUPO
    }
    
}
