/*
 * Resets a forgotten password. When the login in TextBox1 and the email in TextBox2 match a user,
 * a random password is emailed to that address and then saved for the user. Both fields are
 * required, and a mismatch changes nothing.
 */
using Sistema_Asistencia.Datos;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sistema_Asistencia
{
    public partial class Recuperar : System.Web.UI.Page
    {
        private UsuarioModel Users;

        protected void Page_Load(object sender, EventArgs e)
        {
            Users = new UsuarioModel(new ControlAsistenciaEntities());
        }

        protected void Button1_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(TextBox1.Text) || string.IsNullOrEmpty(TextBox2.Text))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Todos los campos son Obligatorios'); ", true);
                return;
            }

            // Generar contraseña aleatoria
            string passwordNuevo = UsuarioModel.GenerarPasswordAleatorio();

            //Obtener usuario por login y email
            var usuario = Users.ObtenerPorUsuarioEmail(TextBox1.Text, TextBox2.Text);

            // The password is saved only after EnviarPasswordPorEmail returns, and a new value is
            // generated even when no user matches.
            if (usuario != null)
            {
                // Enviar correo
                Users.EnviarPasswordPorEmail(TextBox2.Text, passwordNuevo);

                // Actualizar contraseña en BD
                Users.ActualizarPassword(usuario.id, passwordNuevo);

                // Clearing the boxes keeps the submitted pair off the refreshed page.
                TextBox1.Text = "";
                TextBox2.Text = "";

                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Su nueva contraseña fue enviada por email'); ", true);

            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Los datos no coinciden'); ", true);
            }


        }
    }
}
