namespace Sylavel
{
    public partial class Sylavel
    {
        protected global::System.Web.UI.WebControls.PlaceHolder Ph_header_mobile;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Aside;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Header;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_SubHeader;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Body;

        protected global::System.Web.UI.WebControls.PlaceHolder Ph_Footer;

        protected global::System.Web.UI.WebControls.PlaceHolder TMP_Panel;

        protected global::System.Web.UI.WebControls.HiddenField hidProjectName;
    }
}
