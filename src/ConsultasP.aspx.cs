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
            if (!Page.IsPostBack)
            {
                if (Session["Login"] == null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                       "alert('Acceso denegado'); window.location='Inicio.aspx';", true);
                    return;
                }

                if (Session["Login"].ToString() != "R")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                                 "alert('Acceso denegado'); window.location='Inicio.aspx';", true);
                }
            }
        }
        public void Refresh()
        {
            var lista = sueldo.ListarSueldos();
            GridView1.DataSource = lista.ToList();
            GridView1.DataBind();
        }
        public void Refresh2()
        {
            var lista = asistencia.ObtenerAsistenciasPorDocente(DateTime.Parse(TextBox3.Text), DateTime.Parse(TextBox4.Text));
            GridView2.DataSource = lista.ToList();
            GridView2.DataBind();
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (sueldo.ExistePlanilla(int.Parse(TextBox1.Text), int.Parse(TextBox2.Text)))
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
            Refresh2();
            ScriptManager.RegisterStartupScript(this, GetType(), "PopulateChart", "populateChart();", true);
        }
    }
}
