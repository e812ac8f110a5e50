/*
 * Changes a password after checking the current user name and password. TextBox1 and TextBox2 hold
 * the user and current password, and TextBox3 and TextBox4 hold the new password twice. All four
 * must be filled and the two new values must match before the lookup runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class CambiarPwd : System.Web.UI.Page
    {
        private UsuarioModel Users;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The model is built on every request, postbacks included, so it exists before the
            // click handler runs.
            Users = new UsuarioModel(new Datos.ControlAsistenciaEntities());
        }

        protected void Button1_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(TextBox1.Text) ||
              string.IsNullOrEmpty(TextBox2.Text) ||
                              string.IsNullOrEmpty(TextBox3.Text) ||
                                              string.IsNullOrEmpty(TextBox4.Text))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Todos los campos son Obligatorios'); ", true);
                return;
            }

            // The comparison is exact and case-sensitive.
            if (TextBox3.Text == TextBox4.Text)
            {
                var usuario = Users.ObtenerPorUsuarioPassword(TextBox1.Text, TextBox2.Text);
                if (usuario != null)
                {
                    // Updates the row with the id of the matched user, then the script sends the
                    // browser to Login.aspx.
                    Users.ActualizarPassword(usuario.id, TextBox3.Text);
                    ClientScript.RegisterStartupScript(this.GetType(), "redirect",
                                                        "alert('Contraseña Actualizada'); window.location='Login.aspx';", true);

                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Usuario y contraseña incorrectos'); ", true);
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Las nuevas contraseñas no coinciden'); ", true);
            }
        }
        

    }
}
