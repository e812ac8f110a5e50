/*
 * Registers a new group: Page_Load admits only sessions whose Login value is "R" or "A" and, on
 * first load, binds the teacher list into ListBox2. Button1_Click validates every field, passes
 * the values to RegistrarGrupo and sends the user to the group list in GrupoV.aspx.
 */
using Sistema_Asistencia.Datos;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class GrupoC : System.Web.UI.Page
    {
        private GruposModel Grupo;
        private DocentesModel Docente;
        protected void Page_Load(object sender, EventArgs e)
        {
            Grupo = new GruposModel(new ControlAsistenciaEntities());
            Docente = new DocentesModel(new ControlAsistenciaEntities());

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

            // Binding only on first load keeps the ListBox2 choice across the postback; rebinding
            // here would clear it before Button1_Click reads SelectedValue.
            if (!Page.IsPostBack)
            {
                Cargarlistbox();
            }
        }
        private void DenegarAcceso()
        {
            Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
            // Ending the response stops the page, so a refused user never reaches the binding or
            // the click handler.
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

        protected void Button1_Click(object sender, EventArgs e)
        {
            int valor;

            // The checks short-circuit and valor is only a scratch target; TextBox2, TextBox3 and
            // TextBox4 must each parse as an int, so "30" passes while "3a" raises the alert. They
            // go to RegistrarGrupo as student count, gestion and mes.
            if (string.IsNullOrEmpty(TextBox1.Text) ||
                string.IsNullOrEmpty(TextBox2.Text) || !int.TryParse(TextBox2.Text, out valor) ||
                string.IsNullOrEmpty(TextBox3.Text) || !int.TryParse(TextBox3.Text, out valor) ||
                string.IsNullOrEmpty(TextBox4.Text) || !int.TryParse(TextBox4.Text, out valor) ||
                string.IsNullOrEmpty(ListBox1.SelectedValue) || string.IsNullOrEmpty(ListBox2.SelectedValue))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert",
                    "alert('Todos los campos son obligatorios o la cantidad, gestion y mes solo números.');", true);
                return;
            }

            // Si todo está OK
            Grupo.RegistrarGrupo(
                TextBox1.Text,
                int.Parse(TextBox2.Text),
                ListBox1.SelectedValue,
                int.Parse(ListBox2.SelectedValue),
                int.Parse(TextBox3.Text),
                int.Parse(TextBox4.Text)
            );

            Response.Redirect("GrupoV.aspx");
        }
    }
}
