/*
 * Edits an existing group whose id GrupoV leaves in Session["id_grupo"]. After the same Login
 * check used for creating groups, the first load binds the teacher list and copies the stored
 * group into the controls. Button1_Click checks the numeric boxes, calls ModificarGrupo with that
 * id and returns to GrupoV.aspx.
 */
using Sistema_Asistencia.Datos;
using System;
using System.Linq;

namespace Sistema_Asistencia
{
    public partial class GrupoM : System.Web.UI.Page
    {
        private DocentesModel Docente = new DocentesModel(new ControlAsistenciaEntities());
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
                // Without an id there is nothing to edit; Response.Redirect ends the response, so
                // CargarDatos never runs with a null id.
                if (Session["id_grupo"] == null)
                {
                    Response.Redirect("GrupoV.aspx");
                }
                // Order matters: ListBox2 must be bound before CargarDatos sets its SelectedValue
                // to the group's teacher id.
                Cargarlistbox();
                CargarDatos();
            }
        }
        private void DenegarAcceso()
        {
            Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
            Response.End();
        }
        private void Cargarlistbox()
        {
            var docentes = Docente.ListarDocentesConNombreCompleto();

            ListBox2.DataSource = docentes;
            ListBox2.DataTextField = "NombreCompleto"; // Lo que se muestra
            ListBox2.DataValueField = "id_docente";    // Lo que se obtiene al seleccionar
            ListBox2.DataBind();
        }

        private void CargarDatos()
        {
            // The id is stored as text by GrupoV's edit handler and parsed back here with
            // int.Parse.
            var dataGrupo = Grupo.ObtenerPorId(int.Parse(Session["id_grupo"].ToString()));
            TextBox1.Text = dataGrupo.nombre;
            TextBox2.Text = dataGrupo.estudiantes_matriculados.ToString();
            ListBox1.SelectedValue = dataGrupo.turno;
            ListBox2.SelectedValue = dataGrupo.id_docente.ToString();
            TextBox3.Text = dataGrupo.gestion.ToString();
            TextBox4.Text = dataGrupo.mes.ToString();

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            int valor;
            // Only the three numeric boxes are checked here, and a failure is shown in Label1
            // instead of an alert.
            if (!int.TryParse(TextBox2.Text, out valor) || !int.TryParse(TextBox3.Text, out valor) || !int.TryParse(TextBox4.Text, out valor))
            {
                Label1.Text = "La cantidad, gestion y mes solo números.";
                return;
            }
            // Arguments follow RegistrarGrupo's order, with the group id in front.
            Grupo.ModificarGrupo(int.Parse(Session["id_grupo"].ToString()), TextBox1.Text, int.Parse(TextBox2.Text), ListBox1.SelectedValue, int.Parse(ListBox2.SelectedValue), int.Parse(TextBox3.Text), int.Parse(TextBox4.Text));
            Response.Redirect("GrupoV.aspx");
        }
    }
}
