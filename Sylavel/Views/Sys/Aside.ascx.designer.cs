namespace Sylavel.Views.Sys
{
    public partial class Aside
    {
        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Aside_Menu;
    }
}
