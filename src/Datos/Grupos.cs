/*
 * Entity row for a class group, holding enrollment, shift, year and month, an optional teacher
 * key, and the attendance records that point to it.
 */
namespace Sistema_Asistencia.Datos
{
    using System;
    using System.Collections.Generic;
    
    public partial class Grupos
    {
        public Grupos()
        {
            // Starting with an empty set means Asistencias is not null on a newly built group.
            this.Asistencias = new HashSet<Asistencias>();
        }
    
        public int id_grupo { get; set; }
        public string nombre { get; set; }
        public Nullable<int> estudiantes_matriculados { get; set; }
        public string turno { get; set; }
        public Nullable<int> gestion { get; set; }
        public Nullable<int> mes { get; set; }
        public Nullable<int> id_docente { get; set; }
    
        public virtual ICollection<Asistencias> Asistencias { get; set; }
        public virtual Docentes Docentes { get; set; }
    }
}
