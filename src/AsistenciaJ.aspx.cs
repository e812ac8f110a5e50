/*
 * Lists attendance records for an "R" login, filtered by the date typed in TextBox1, and lets the
 * user delete a record or open it for editing. Editing passes the record id to AsistenciaJ1.aspx
 * through Session["id_asistencia"].
 */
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
            // Response.End stops the page before any grid is bound for other logins.
            if (Session["Login"] == null || Session["Login"].ToString() != "R")
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                Refresh();
            }
        }
        private void Refresh()
        {
            var lista =Registro.ListarAsistencia(TextBox1.Text);
            GridView1.DataSource = lista;
            GridView1.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // An empty box is allowed and passed on as it is; only non-empty text that is not a
            // date is rejected.
            if (!string.IsNullOrEmpty(TextBox1.Text) && !DateTime.TryParse(TextBox1.Text, out _))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Ingrese una fecha válida');", true);
                return;
            }
            Refresh();
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The id is read from the text of the second cell, so the grid's columns must keep the
            // id in that position.
            Session["id_asistencia"] = GridView1.Rows[e.NewEditIndex].Cells[1].Text;
            Response.Redirect("AsistenciaJ1.aspx");
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Delete uses the IdAsistencia data key rather than cell text, then rebinds the grid
            // with the current filter.
            Registro.EliminarAsistencia(Convert.ToInt32(GridView1.DataKeys[e.RowIndex].Values["IdAsistencia"].ToString()));
            Refresh();
        }
    }
}
