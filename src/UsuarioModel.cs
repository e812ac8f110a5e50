/*
 * Handles user accounts through the single context passed to the constructor, which serves every
 * lookup, insert and password update, and each write calls SaveChanges. It also builds an
 * eight-character random password and emails a password as plain text over SMTP. The methods share
 * no state besides the context and need no particular call order.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using Sistema_Asistencia.Datos;

namespace Sistema_Asistencia
{
    public class UsuarioModel
    {
        /// <summary>
        /// SaveChanges on this shared context also commits any other changes it is tracking, not
        /// only the ones made by this class.
        /// </summary>
        private readonly ControlAsistenciaEntities db;

        public UsuarioModel(ControlAsistenciaEntities db)
        {
            this.db = db;
        }

        public Usuarios ObtenerPorUsuarioPassword(string user, string password)
        {
            // Compares the stored password column directly with the given string, and returns null
            // when no row matches both values.
            return db.Usuarios
                     .FirstOrDefault(u => u.usuario == user && u.password == password);
        }

        public Usuarios ObtenerPorUsuarioEmail(string usuario, string email)
        {
            return db.Usuarios
                     .FirstOrDefault(u => u.usuario == usuario && u.email == email);
        }

        public void ActualizarPassword(int idUsuario, string password)
        {
            // Find returns null when no row has this key, so idUsuario must already exist before
            // the assignment below.
            var usuario = db.Usuarios.Find(idUsuario);
            usuario.password = password;
            db.SaveChanges();
        }

        public void EnviarPasswordPorEmail(string email, string password)
        {
            using (MailMessage mail = new MailMessage())
            {
                mail.To.Add(email);
                mail.Subject = "Nueva contraseña generada";
                mail.Body = "Su nueva contraseña es: " + password;
                mail.IsBodyHtml = false;
                mail.From = new MailAddress("notificaciones@correo.example", "ALERTA");

                using (SmtpClient smtp = new SmtpClient()) // Servidor, puerto, SSL y credenciales: system.net/mailSettings de Web.config
                {
                    smtp.Send(mail);
                }
            }
        }
        public static string GenerarPasswordAleatorio()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var resultado = new char[8];
            using (var rng = RandomNumberGenerator.Create())
            {
                var buffer = new byte[4];
                for (int i = 0; i < resultado.Length; i++)
                {
                    rng.GetBytes(buffer);
                    // Each character comes from a fresh 32-bit random value modulo 62. For
                    // example, 100 % 62 = 38, which selects 'm'.
                    resultado[i] = chars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length)];
                }
            }
            return new string(resultado);
        }
        public void RegistrarUsuario(string nombre, string usuario, string password, string email, string rol)
        {
            var nuevoUsuario = new Usuarios
            {
                nombre = nombre,
                usuario = usuario,
                password = password,
                email = email,
                rol = rol
            };

            db.Usuarios.Add(nuevoUsuario);
            db.SaveChanges();
        }

    }
}
