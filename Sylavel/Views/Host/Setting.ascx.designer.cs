namespace Sylavel.Views.Host
{
    public partial class Setting1
    {
        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Page;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Role;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Member;
    }
}
