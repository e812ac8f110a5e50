using Sistema_Asistencia.Datos;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net.Mail;
namespace Sistema_Asistencia
{
    /// <summary>
    /// Wraps one context per instance. Pages build a separate context for each model they use.
    /// </summary>
    public class DocentesModel
    {
        private ControlAsistenciaEntities db;

        public DocentesModel(ControlAsistenciaEntities db)
        {
            this.db = db;
        }

        // Método para crear un nuevo docente en la base de datos
        public void CrearDocente(string nombre, string apellido, string ci, string email, string usuario, string password)
        {
            // The password is stored exactly as received. The token stays unset until
            // CambiarToken.
            var nuevoDocente = new Docentes
            {
                nombre = nombre,
                apellido = apellido,
                ci = ci,
                email = email,
                usuario = usuario,
                password = password
            };
            db.Docentes.Add(nuevoDocente); // Añadir el nuevo docente a la entidad
            db.SaveChanges(); // Guardar los cambios en la base de datos
        }


         /// <summary>
         /// Find returns null for an unknown id, so the assignment below throws
         /// NullReferenceException.
         /// </summary>
         public void CambiarToken(int id, string token)
        {
            var docente = db.Docentes.Find(id);
            docente.token= token;
            db.SaveChanges();
        }
         /// <summary>
         /// The sender address is fixed here. Send failures propagate to the caller.
         /// </summary>
         public void EnviarTokenPorEmail(string email, string token)
{
    // Crear el cuerpo del correo
    using (MailMessage mail = new MailMessage())
    {
        mail.To.Add(email);
        mail.Subject = "Nuevo Token de inicio de Sesión";
        mail.Body = $"Su token de Sesión es: {token}";
        mail.IsBodyHtml = false;

        // Detalles de SMTP (servidor, puerto, SSL y credenciales): system.net/mailSettings de Web.config
        mail.From = new MailAddress("alertas@correo.example", "ALERTA");
        using (SmtpClient smtp = new SmtpClient())
        {
            smtp.Send(mail);
        }
    }
}

        // Método para actualizar la información de un docente existente
        public void ModificarDocente(int idDocente, string nombre, string apellido, string ci)
        {
            // Find returns null for an unknown id, so the assignments below throw.
            var docente = db.Docentes.Find(idDocente); // Encontrar el docente por su ID
            // Modificar los datos del docente
            docente.nombre = nombre;
            docente.apellido = apellido;
            docente.ci = ci;

            db.SaveChanges(); // Guardar los cambios en la base de datos
        }

        // Método para eliminar un docente de la base de datos
        public void EliminarDocente(int idDocente)
        {
            // An unknown id gives null, and Remove(null) throws ArgumentNullException.
            var docente = db.Docentes.Find(idDocente); // Encontrar el docente por su ID
            db.Docentes.Remove(docente); // Eliminar el docente de la entidad
            db.SaveChanges(); // Guardar los cambios en la base de datos
        }

        // Método para obtener un docente por su ID
        public Docentes ObtenerPorId(int idDocente)
        {
            // Returns null when no docente has this id.
            return db.Docentes.FirstOrDefault(d => d.id_docente == idDocente);
        }

        // Método para obtener un docente por su usuario y contraseña (autenticación)
        public Docentes ObtenerPorUsuarioPassword(string user, string password)
        {
            // Exact equality on the stored password value.
            return db.Docentes.FirstOrDefault(u => u.usuario == user && u.password == password);
        }


        public Docentes Obtenerportoken(int id, string token)
        {
            // Matches only when both the id and the current token agree. Returns null otherwise.
            return db.Docentes.FirstOrDefault(d => d.id_docente == id && d.token == token);
        }



        // Método para listar los docentes con su nombre completo
        public List<object> ListarDocentesConNombreCompleto()
        {
            // Anonymous projection, so callers receive plain objects and can bind only by property
            // name.
            return db.Docentes
                .Select(d => new
                {
                    d.id_docente,
                    NombreCompleto = d.nombre + " " + d.apellido // Concatenar nombre y apellido
                })
                .ToList<object>();
        }

        public List<Docentes> ListarDocentes()
        {
            // Loads every docente with no filtering or paging.
            return db.Docentes.ToList();
        }
    }
}
