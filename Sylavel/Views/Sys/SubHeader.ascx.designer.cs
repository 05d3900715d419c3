namespace Sylavel.Views.Sys
{
    public partial class SubHeader
    {
        protected global::System.Web.UI.WebControls.Literal lit_Title;

        protected global::System.Web.UI.WebControls.Literal lit_Parent;

        protected global::System.Web.UI.WebControls.Literal lit_Page;
    }
}
