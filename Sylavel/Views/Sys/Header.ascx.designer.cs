namespace Sylavel.Views.Sys
{
    public partial class Header
    {
        protected global::System.Web.UI.WebControls.Label lblAccountName;

        protected global::System.Web.UI.WebControls.Image UserImage;

        protected global::System.Web.UI.WebControls.Image UserImage2;

        protected global::System.Web.UI.WebControls.Label lblAccountName2;

        protected global::System.Web.UI.WebControls.Label lblPremission;

        protected global::System.Web.UI.WebControls.Button btnLogOut;
    }
}
