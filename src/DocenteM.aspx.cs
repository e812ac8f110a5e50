/*
 * Edits the name, surname and CI of the teacher whose id DocenteV.aspx stored in
 * Session["id_docente"]. The first load fills the boxes from the database, and the click writes
 * them back and returns to the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class DocenteM : System.Web.UI.Page
    {
        DocentesModel Docente;
        protected void Page_Load(object sender, EventArgs e)
        { Docente = new DocentesModel(new Datos.ControlAsistenciaEntities());
            // Any logged-in role passes; only a missing Login is refused.
            if (Session["Login"] == null)
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                if (Session["id_docente"] == null)
                {
                    // Response.Redirect ends the request by default, so Cargar is not reached when
                    // no id is set.
                    Response.Redirect("DocenteV.aspx");
                }
                Cargar();
            }
        }
        public void Cargar()
        {
            var docente = Docente.ObtenerPorId(int.Parse(Session["id_docente"].ToString()));
            TextBox1.Text = docente.nombre;
            TextBox2.Text = docente.apellido;
            TextBox3.Text = docente.ci;

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Only the three edited fields are passed to ModificarDocente, so email, user and
            // password stay unchanged.
            Docente.ModificarDocente(int.Parse(Session["id_docente"].ToString()), TextBox1.Text, TextBox2.Text,
                                        TextBox3.Text);
            Response.Redirect("DocenteV.aspx");
        }
    }
}
