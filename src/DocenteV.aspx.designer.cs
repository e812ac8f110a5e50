namespace Sistema_Asistencia
{
    public partial class DocenteV
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
