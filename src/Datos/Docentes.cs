/*
 * Holds one teacher's row as settable properties; Login copies its id_docente, nombre and apellido
 * into the session after a match.
 */
namespace Sistema_Asistencia.Datos
{
    public partial class Docentes
    {
        public int id_docente { get; set; }
        public string nombre { get; set; }
        public string apellido { get; set; }
        public string ci { get; set; }
        public string email { get; set; }
        public string usuario { get; set; }
        public string password { get; set; }
        public string token { get; set; }
    }
}
