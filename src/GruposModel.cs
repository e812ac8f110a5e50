using Sistema_Asistencia.Datos;
using System.Collections.Generic;
using System.Linq;

namespace Sistema_Asistencia
{
    /// <summary>
    /// Data access for Grupos over a single context supplied by the caller.
    /// </summary>
    public class GruposModel
    {
        private ControlAsistenciaEntities db;

        public GruposModel(ControlAsistenciaEntities db)
        {
            this.db = db;
        }

        public Grupos ObtenerPorId(int id)
        {
            return db.Grupos.FirstOrDefault(g => g.id_grupo == id); // Obtener un grupo por ID
        }

        public Grupos ObtenerporDatos(int id_docente, int gestion, int mes, string turno)

        {
            // When several groups share docente, gestion, month and turn, only the first found is
            // returned. That makes the others unreachable for attendance.
            return db.Grupos.FirstOrDefault(g => g.id_docente == id_docente && g.gestion == gestion && g.mes == mes && g.turno == turno);// Obtener un grupo por los 4 datos
        }

        public List<object> ListarGrupos()
        {
            // Include loads each group's docente in the same query, avoiding one extra query per
            // group in the loop.
            var grupos = db.Grupos.Include("Docentes").ToList(); // Incluye la relación con docentes

            var grupoInfoList = new List<GrupoInfo>();

            foreach (var grupo in grupos)
            {
                // A group whose Docentes is null would throw NullReferenceException here.
                string docenteNombre = grupo.Docentes.nombre + " " + grupo.Docentes.apellido; // Concatenar nombre y apellido del docente
                var grupoInfo = new GrupoInfo
                {
                    ID = grupo.id_grupo,
                    InfoGrupo = docenteNombre + " - " + grupo.nombre+ " - "+grupo.turno // Formato: "Docente - Grupo - Turno"
                };

                grupoInfoList.Add(grupoInfo);
            }
            // Sorting on the combined text orders by docente name first, then group, then turn.
            grupoInfoList = grupoInfoList.OrderBy(g => g.InfoGrupo).ToList();
            // Boxed to object to match the method's List<object> return type.
            return grupoInfoList.Cast<object>().ToList();
        }
        public void RegistrarGrupo(string nombre,int estudiantes_matriculados, string turno, int id_docente, int gestion, int mes)
        {
            var nuevoGrupo = new Grupos
            {
                nombre = nombre,
                estudiantes_matriculados = estudiantes_matriculados,
                turno = turno,
                id_docente = id_docente,
                gestion = gestion,
                mes = mes
            };
            db.Grupos.Add(nuevoGrupo); // Añadir el nuevo grupo a la entidad
            db.SaveChanges(); // Guardar los cambios en la base de datos
        }

        public void ModificarGrupo(int id_grupo, string nombre,int estudiantes_matriculados, string turno, int id_docente, int gestion, int mes)
        {
            var grupo = db.Grupos.Find(id_grupo); // Encontrar el grupo por su ID
            // An unknown id is silently ignored, unlike DocentesModel, which throws.
            if (grupo != null)
            {
          
                grupo.nombre = nombre;
                grupo.estudiantes_matriculados = estudiantes_matriculados;
                grupo.turno = turno;
                grupo.id_docente = id_docente;
                grupo.gestion = gestion;
                grupo.mes = mes;

                db.SaveChanges(); // Guardar los cambios en la base de datos
            }
        }

        public void EliminarGrupo(int id_grupo)
        {
            var grupo = db.Grupos.Find(id_grupo); // Encontrar el grupo por su ID
            // An unknown id is silently ignored.
            if (grupo != null)
            {
                db.Grupos.Remove(grupo); // Eliminar el grupo de la entidad
                db.SaveChanges(); // Guardar los cambios en la base de datos
            }
        }
    }
    /// <summary>
    /// Row shape returned by ListarGrupos: the group id plus its display text.
    /// </summary>
    public class GrupoInfo
    {
        public int ID { get; set; }
        public string InfoGrupo { get; set; }
    }
}
