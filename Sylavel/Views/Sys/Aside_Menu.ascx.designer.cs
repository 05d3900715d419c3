namespace Sylavel.Views.Sys
{
    public partial class Aside_Menu
    {
        protected global::System.Web.UI.WebControls.Literal lit_Menu;
    }
}
