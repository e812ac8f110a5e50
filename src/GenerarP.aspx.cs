/*
 * Generates or deletes the payroll for a year and month, for "R" logins only. Button1 needs year,
 * month and a decimal discount factor, and refuses to generate a period that already has a
 * payroll. Button2 needs only year and month and deletes the payroll if one exists. Results are
 * reported in Label1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Sistema_Asistencia;
using Sistema_Asistencia.Datos;
using System.Web.Routing;
namespace Sistema_Asistencia
{
    public partial class GenerarP : System.Web.UI.Page
    {
        SueldoModel salario = new SueldoModel(new ControlAsistenciaEntities());
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Login"] == null || Session["Login"].ToString() != "R")
            {
                Response.Write("<script type=\"text/javascript\">alert('Acceso denegado'); window.location='Inicio.aspx';</script>");
                Response.End();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            int gestion, mes;
            decimal descuento;
            // Validar los campos de entrada
           if (!int.TryParse(TextBox1.Text, out gestion) ||
               !int.TryParse(TextBox2.Text, out mes) ||
               !decimal.TryParse(TextBox3.Text, out descuento))
            {
                Label1.Text = "Por favor ingrese valores válidos para la gestión, mes y factor de descuento.";
                return;
            }

            // Verificar si ya existe la planilla
            if (salario.ExistePlanilla(gestion, mes))
            {
                Label1.Text = "Ya se genero la planilla para este periodo";
                return;
            }
            salario.generarPlanilla(gestion, mes, descuento);
            Label1.Text = "¡Planilla Generada Exitosamente!";
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Validar que los campos obligatorios estén completos
            if (!int.TryParse(TextBox1.Text, out int gestion) ||
                !int.TryParse(TextBox2.Text, out int mes))
            {
                Label1.Text = "¡Gestión y mes son obligatorios";
                return;
            }

            // Verificar si existe la planilla
            if (salario.ExistePlanilla(gestion, mes))
            {
                // Deletion runs only after ExistePlanilla confirms there is a payroll for the
                // period.
                salario.EliminarPlanilla(gestion, mes);
                Label1.Text = "¡Planilla Eliminada Exitosamente!";
            }
            else
            {
                Label1.Text = "No existe planilla para este periodo";
            }
        }
    }
}
