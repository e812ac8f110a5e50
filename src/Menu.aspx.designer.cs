namespace Sistema_Asistencia
{
    public partial class Menu
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
