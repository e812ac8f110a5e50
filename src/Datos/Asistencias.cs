/*
 * Entity row for one attendance record: date, time, minutes late, a justification flag and a note,
 * linked to a teacher and a group through nullable keys and navigation properties.
 */
namespace Sistema_Asistencia.Datos
{
    using System;
    
    public partial class Asistencias
    {
        public int id_asistencia { get; set; }
        public Nullable<System.DateTime> fecha { get; set; }
        public Nullable<System.TimeSpan> hora { get; set; }
        public Nullable<int> minutos_retraso { get; set; }
        public bool justificacion { get; set; }
        public string observacion { get; set; }
        public Nullable<int> id_docente { get; set; }
        public Nullable<int> id_grupo { get; set; }
    
        public virtual Docentes Docentes { get; set; }
        public virtual Grupos Grupos { get; set; }
    }
}
