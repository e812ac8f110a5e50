/*
 * Start page showing the session's Usuario or "Invitado". The logout button clears the session
 * before going to Login.aspx, Button2 goes there while keeping the session, and Button1 opens
 * Asistencia.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class Inicio : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set only on first load; view state keeps the label's text on postbacks.
            if (!IsPostBack)
            {
                // Obtener nombre de usuario desde la sesión (si existe)
                lblUsuario.Text = Session["Usuario"] != null ? Session["Usuario"].ToString() : "Invitado";
            }
        }

        protected void btnLogout_Click(object sender, EventArgs e)
        {
            // Cerrar sesión
            Session.Clear();
            Response.Redirect("Login.aspx");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {

            Response.Redirect("Login.aspx");

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Response.Redirect("Asistencia.aspx");
        }
    }
}
