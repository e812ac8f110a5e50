/*
 * Checks the login form against users first and teachers second, each through a model built on its
 * own context in Page_Load, which runs before the click handler on every postback. A match fills
 * the session with a role and a display name, plus the id for teachers, then redirects to
 * Inicio.aspx; empty fields or no match only add a startup alert.
 */
using Sistema_Asistencia.Datos;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class Login : System.Web.UI.Page
    {
        private UsuarioModel Users;
        private DocentesModel Docente;

        protected void Page_Load(object sender, EventArgs e)
        {
            Users = new UsuarioModel(new ControlAsistenciaEntities());
            Docente = new DocentesModel(new ControlAsistenciaEntities());
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TextBox1.Text) || string.IsNullOrEmpty(TextBox2.Text))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Todos los campos son Obligatorios'); ", true);
                return;
            }

            // When the same user and password exist in both tables, the user account wins, because
            // the teacher lookup is never reached.
            var usuario = Users.ObtenerPorUsuarioPassword(TextBox1.Text, TextBox2.Text);
            if (usuario != null)
            {
                Session["Login"] = usuario.rol;
                Session["Usuario"] = usuario.nombre;
                Response.Redirect("Inicio.aspx");
                return;
            }

            var docente = Docente.ObtenerPorUsuarioPassword(TextBox1.Text, TextBox2.Text);
            if (docente != null)
            {
                Session["Login"] = "D";
                Session["id"] = docente.id_docente;
                Session["Usuario"] = docente.nombre + " " + docente.apellido;
                Response.Redirect("Inicio.aspx");
                return;
            }

            ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Usuario y contraseña incorrectos'); ", true);
        }
    }
}
