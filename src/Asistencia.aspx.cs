/*
 * Lets a teacher mark attendance with an emailed token. On the first, non-postback request,
 * Page_Load admits only callers whose address is in the comma-separated IPsUniversidad setting and
 * whose session Login is "D". It then stores a new random token for the teacher in Session["id"],
 * emails it, and starts a 60-second timer that stores a different token. Button1_Click checks the
 * typed token against the stored one and works out the shift from the current hour. It then finds
 * the teacher's group for the current year, month and shift, and records attendance once per day
 * for that group.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Sistema_Asistencia.Datos;
using System.Timers;
using System.Net;

namespace Sistema_Asistencia
{
    public partial class Asistencia : System.Web.UI.Page
    {
        /// <summary>
        /// Each of the three models gets its own new ControlAsistenciaEntities instance, created
        /// again with every page instance.
        /// </summary>
        private GruposModel Grupo = new GruposModel(new ControlAsistenciaEntities());
        private DocentesModel Docente = new DocentesModel(new ControlAsistenciaEntities());
        private AsistenciaModel Registro = new AsistenciaModel(new ControlAsistenciaEntities());
        /// <summary>
        /// Static, so one timer reference is shared by every request and user of this page, and
        /// each first load replaces it with a new timer.
        /// </summary>
        private static System.Timers.Timer tokenTimer; // Timer para el token
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                string ip = Request.UserHostAddress;
                // Request.UserHostAddress must match an entry exactly. Entries are not trimmed
                // after Split, so a space after a comma keeps that entry from ever matching.
                if (Array.IndexOf(System.Configuration.ConfigurationManager.AppSettings["IPsUniversidad"].Split(','), ip) < 0)
                {
                    // The script shows an alert and then sends the browser to Inicio.aspx. The
                    // return stops a token being generated for this request.
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                      "alert('No se encuentra en la Universidad'); window.location='Inicio.aspx';", true);

                    return;
                }
                if (Session["Login"] == null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                 "alert('Logeese primero'); window.location='Inicio.aspx';", true);
                    return;

                }
                // Only a session Login of "D" may continue, so the "R" and "A" logins accepted on
                // other pages are turned away here.
                if (Session["Login"].ToString() != "D")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                    "alert('No es un Docente'); window.location='Inicio.aspx';", true);
                    return;
                }

                // Generar y enviar el primer token
                GenerarYEnviarPrimerToken();

                // Configurar el temporizador para que cambie el token después de 60 segundos
                tokenTimer = new System.Timers.Timer(60000); // 60 segundos
                tokenTimer.Elapsed += OnTokenTimerElapsed;
                tokenTimer.Start();

            }
        }

        /// <summary>
        /// Replaces the stored token with one that is not emailed, so the emailed token stops
        /// matching in Button1_Click. Disposing the sender stops further ticks, since the timer
        /// would otherwise repeat every 60 seconds.
        /// </summary>
        private void OnTokenTimerElapsed(object sender, ElapsedEventArgs e)
        {
            ActualizarTokenEnBaseDeDatos();
            ((System.Timers.Timer)sender).Dispose(); // Detener este temporizador y liberar recursos
        }

        /// <summary>
        /// Session["id"] must hold an integer teacher id. The docente row is read first, so its
        /// email is available once the token has been changed.
        /// </summary>
        private void GenerarYEnviarPrimerToken()
        {
            // Obtener el docente
            var docente = Docente.ObtenerPorId(int.Parse(Session["id"].ToString()));

            // Generar el primer token
            string nuevoToken = UsuarioModel.GenerarPasswordAleatorio();
            // The token is saved before the email is sent, so the database already holds the value
            // the teacher receives.
            Docente.CambiarToken(int.Parse(Session["id"].ToString()), nuevoToken);

            // Enviar el token por email
            Docente.EnviarTokenPorEmail(docente.email, nuevoToken);
        }

        private void ActualizarTokenEnBaseDeDatos()
        {
            // Generar el nuevo token
            string nuevoToken = UsuarioModel.GenerarPasswordAleatorio();

            // Actualizar el token en la base de datos
            Docente.CambiarToken(int.Parse(Session["id"].ToString()), nuevoToken);
        }



        private string ObtenerIPPublica()
        {
            using (WebClient client = new WebClient())
            {
                try
                {
                    // Consultar el servicio para obtener la IP pública
                    string ip = client.DownloadString(System.Configuration.ConfigurationManager.AppSettings["ServicioIP"]);
                    return ip;
                }
                catch (Exception ex)
                {
                    // En caso de error, devolver un mensaje de error
                    return "Error al obtener la IP: " + ex.Message;
                }
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // The lookup needs both the session teacher id and the token typed in TextBox2, so
            // another teacher's token does not match.
            Docentes docente = Docente.Obtenerportoken(int.Parse(Session["id"].ToString()), TextBox2.Text);
            if (docente != null)
            {
                    DateTime fecha = DateTime.Now;
                    int gestion = fecha.Year;
                    int mes = fecha.Month;
                    string turno;
                    // The shift comes from the server clock: hours 0–10 give "M", 11–16 give "T"
                    // and 17–23 give "N". For example, 10:59 is "M" and 17:00 is "N".
                    if (fecha.Hour < 11)
                    {
                        turno = "M";
                    }
                    else
                    {
                        if (fecha.Hour < 17)
                        {
                            turno = "T";
                        }
                        else
                        {
                            turno = "N";
                        }
                    }
                    // The group is matched on teacher, current year as gestion, current month and
                    // shift. If several groups match, FirstOrDefault returns one of them.
                    var grupo = Grupo.ObtenerporDatos(int.Parse(Session["id"].ToString()), gestion, mes, turno);
                    if (grupo != null)
                    {
                        // Formatting and then parsing the short date drops the time of day, giving
                        // today at midnight for the per-day duplicate check.
                        if (Registro.ExisteAsistencia(DateTime.Parse(DateTime.Now.ToShortDateString()), grupo.id_grupo))
                        {
                            Label1.Text = "Ya marcó asistencia para este grupo";
                            return;
                        }
                        // The text in TextBox1 is stored together with the group id.
                        Registro.RegistrarAsistencia(grupo.id_grupo, TextBox1.Text);
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                   "alert('Asistencia Marcada'); window.location='Inicio.aspx';", true);

                }
                    else
                    {
                        Label1.Text = "Ud no tiene materia a esta hora";
                    }
                }
            else
            {
                Label1.Text = "Tokken incorrecto";
            }


        }
    }
}
