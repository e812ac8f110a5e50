/*
 * Saves a justification for the attendance record whose id AsistenciaJ.aspx placed in
 * Session["id_asistencia"], for "R" logins only, and then returns to the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class AsistenciaJ1 : System.Web.UI.Page
    {
        AsistenciaModel Registro = new AsistenciaModel(new Datos.ControlAsistenciaEntities());
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Login"] == null || Session["Login"].ToString() != "R")
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
            // On first load with no selected record, the user is sent back to the list; postbacks
            // skip this check.
            if (!Page.IsPostBack && Session["id_asistencia"] == null)
            {
                Response.Redirect("AsistenciaJ.aspx");
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Blank text is rejected before the id is parsed from the session.
            if(string.IsNullOrEmpty(TextBox1.Text))
            {
                Label1.Text = "La justificacion es obligatoria";
                return;
            }
            Registro.EditarAsistencia(int.Parse(Session["id_asistencia"].ToString()), TextBox1.Text);
            Response.Redirect("AsistenciaJ.aspx");
        }
    }
}
