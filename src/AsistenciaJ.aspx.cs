using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class AsistenciaJ : System.Web.UI.Page
    {
        AsistenciaModel Registro = new AsistenciaModel(new Datos.ControlAsistenciaEntities());
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["Login"] == null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                       "alert('Acceso denegado'); window.location='Inicio.aspx';", true);
                }
                else
                {
                    if (Session["Login"].ToString() != "R")
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                                                "alert('Acceso denegado'); window.location='Inicio.aspx';", true);
                    }
                }
                Refresh();
            }
        }
        private void Refresh()
        {
            var lista =Registro.ListarAsistencia(TextBox1.Text);
            GridView1.DataSource = lista.ToList();
            GridView1.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Refresh();
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            Session["id_asistencia"] = GridView1.Rows[e.NewEditIndex].Cells[1].Text;
            Response.Redirect("AsistenciaJ1.aspx");
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            Registro.EliminarAsistencia(Convert.ToInt32(GridView1.DataKeys[e.RowIndex].Values["IdAsistencia"].ToString()));
            Refresh();
        }
    }
}
