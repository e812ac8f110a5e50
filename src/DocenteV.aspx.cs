/*
 * Lists teachers, optionally filtered by CI, and starts editing or deleting a row. Editing passes
 * the id to DocenteM.aspx through Session["id_docente"].
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class DocenteV : System.Web.UI.Page
    {
        DocentesModel Docente;

        protected void Page_Load(object sender, EventArgs e)
        {
            Docente = new DocentesModel(new Datos.ControlAsistenciaEntities());
            if (Session["Login"] == null)
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
            // The grid is rebound on every request, postbacks included, so it reflects the current
            // filter text before any event handler runs.
            refresh();
        }
        public void refresh()
        {
            var lista = Docente.ListarDocentes();
            if (!string.IsNullOrEmpty(TextBox1.Text))
            {
                // Filtering happens in memory after all teachers are loaded. Contains is a
                // case-sensitive substring match, so "45" matches "1234567".
                lista=lista.Where(d => d.ci.Contains(TextBox1.Text)).ToList();
            }
            GridView1.DataSource = lista;
            GridView1.DataBind();

        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The id is read from the text of the second cell, so the column layout must keep it
            // there.
            Session["id_docente"] = GridView1.Rows[e.NewEditIndex].Cells[1].Text;
            Response.Redirect("DocenteM.aspx");
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Delete reads the id_docente data key and then rebinds the grid.
            Docente.EliminarDocente(Convert.ToInt32(GridView1.DataKeys[e.RowIndex].Values["id_docente"].ToString()));
            refresh();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            refresh();
        }
    }
}
