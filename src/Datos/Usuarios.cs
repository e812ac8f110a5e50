/*
 * Holds one site user's row; Login stores its rol and nombre in the session after a match.
 */
namespace Sistema_Asistencia.Datos
{
    public partial class Usuarios
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public string usuario { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string rol { get; set; }
    }
}
