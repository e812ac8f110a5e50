/*
 * Report page for "R" logins with two separate queries. The first shows the payroll list in
 * GridView1 when a payroll exists for the typed year and month. The second shows attendance per
 * teacher between two dates in GridView2 and then calls a client-side chart function.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class ConsultasP : System.Web.UI.Page
    {
        SueldoModel sueldo = new SueldoModel(new Datos.ControlAsistenciaEntities());
        AsistenciaModel asistencia = new AsistenciaModel(new Datos.ControlAsistenciaEntities());
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Login"] == null || Session["Login"].ToString() != "R")
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
        }
        /// <summary>
        /// ListarSueldos takes no period, so the year and month only decide whether the grid is
        /// filled, not which rows it shows.
        /// </summary>
        public void Refresh()
        {
            var lista = sueldo.ListarSueldos();
            GridView1.DataSource = lista;
            GridView1.DataBind();
        }
        public void Refresh2()
        {
            // DateTime.Parse relies on Button2_Click having already checked both boxes; with text
            // that is not a date, Parse throws.
            var lista = asistencia.ObtenerAsistenciasPorDocente(DateTime.Parse(TextBox3.Text), DateTime.Parse(TextBox4.Text));
            GridView2.DataSource = lista;
            GridView2.DataBind();
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Both boxes must parse as integers, otherwise the message is shown and nothing is
            // queried.
            if (!int.TryParse(TextBox1.Text, out int gestion) || !int.TryParse(TextBox2.Text, out int mes))
            {
                Label1.Text = "¡Gestión y mes son obligatorios";
                return;
            }
            if (sueldo.ExistePlanilla(gestion, mes))
            {
                Refresh();
            }
            else
            {
                Label1.Text = "No existe la planilla para este periodo";
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            if (!DateTime.TryParse(TextBox3.Text, out _) || !DateTime.TryParse(TextBox4.Text, out _))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Ingrese una fecha válida');", true);
                return;
            }
            Refresh2();
            // Registered through ScriptManager, so populateChart runs in the browser after
            // GridView2 has been rebound.
            ScriptManager.RegisterStartupScript(this, GetType(), "PopulateChart", "populateChart();", true);
        }
    }
}
