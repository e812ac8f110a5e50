/*
 * Creates a teacher record from six text boxes for "R" or "A" logins. Page_Load turns away other
 * logins and builds the model. Button1_Click requires every box to be non-empty, saves through
 * CrearDocente, and returns to the teacher list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class DocenteC : System.Web.UI.Page
    {
        private DocentesModel Docente;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session value is checked first, so ToString is never called on null; after
            // that, Login must be "R" or "A".
            if (Session["Login"] == null || (Session["Login"].ToString() != "R" && Session["Login"].ToString() != "A"))
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
            Docente = new DocentesModel(new Datos.ControlAsistenciaEntities());
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Verificar si todos los campos están completos
            if (!string.IsNullOrEmpty(TextBox1.Text) &&
                !string.IsNullOrEmpty(TextBox2.Text) &&
                !string.IsNullOrEmpty(TextBox3.Text) &&
                !string.IsNullOrEmpty(TextBox4.Text)&&
                !string.IsNullOrEmpty(TextBox5.Text)&&
                            !string.IsNullOrEmpty(TextBox6.Text))
            {
                // The argument order must match CrearDocente: name, surname, CI, email, user and
                // password. The password is passed exactly as typed.
                Docente.CrearDocente(
                    TextBox1.Text, // Nombre
                    TextBox2.Text, // Apellido
                    TextBox3.Text, // CI
                    TextBox4.Text,  //Email
                    TextBox5.Text, //Usuario
                    TextBox6.Text //Contraseña
                );

                Response.Redirect("DocenteV.aspx");
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert",
                    "alert('Todos los campos son obligatorios');", true);
            }
        }
    }
}
