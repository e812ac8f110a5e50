/*
 * Lists groups with their teacher's full name and filters them by a name fragment. refresh builds
 * the joined query, applies TextBox1 when it is filled and rebinds GridView1; it runs on first
 * load, after each delete and from the search button. Editing hands the row's id to GrupoM.aspx
 * through Session["id_grupo"].
 */
using Sistema_Asistencia.Datos;
using System;
using System.Linq;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class GrupoV : System.Web.UI.Page
    {
        /// <summary>
        /// Reads go through this context, while deletes go through the model's separate one.
        /// </summary>
        ControlAsistenciaEntities db = new ControlAsistenciaEntities();
        private GruposModel Grupo = new GruposModel(new ControlAsistenciaEntities());

        protected void Page_Load(object sender, EventArgs e)
        {
            //Capturar usuario desde la sesión
            if (Session["Login"] == null)
            {
                // Redirigir al login si no hay usuario
                DenegarAcceso();
            }
            else
            {
                
                if (Session["Login"].ToString() != "R" && Session["Login"].ToString() != "A")
                {
                    DenegarAcceso();
                }
            }

            if (!Page.IsPostBack)
            {
                refresh();
            }
        }
        private void DenegarAcceso()
        {
            Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
            Response.End();
        }
        public void refresh()
        {
            // This is an inner join, so a group whose id_docente has no matching teacher is left
            // out.
            var query = from grupo in db.Grupos
                        join docente in db.Docentes
                        on grupo.id_docente equals docente.id_docente

                        select new
                        {
                            grupo.id_grupo,
                            grupo.nombre,
                            grupo.estudiantes_matriculados,
                            grupo.turno,
                            grupo.gestion,
                            grupo.mes,
                            Docente = docente.nombre + " " + docente.apellido
                        };


            if (!string.IsNullOrEmpty(TextBox1.Text)) 
            {
                // Matches any substring of the combined "nombre apellido" text, so a surname alone
                // or a first name followed by the start of a surname both match.
                query = query.Where(g => g.Docente.Contains(TextBox1.Text));
            }
            GridView1.DataSource = query.ToList();
            GridView1.DataBind();
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Reads the id from the second cell's text, so the grid's column layout must keep it
            // there.
            Session["id_grupo"] = GridView1.Rows[e.NewEditIndex].Cells[1].Text;
            Response.Redirect("GrupoM.aspx");
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Relies on the grid declaring id_grupo among its DataKeyNames.
            Grupo.EliminarGrupo(Convert.ToInt32(GridView1.DataKeys[e.RowIndex].Values["id_grupo"].ToString()));
            refresh();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            refresh();
        }
    }
}
