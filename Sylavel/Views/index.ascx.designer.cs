namespace Sylavel.Views
{
    public partial class index
    {
        protected global::System.Web.UI.WebControls.Image UserImage;

        protected global::System.Web.UI.WebControls.Label UserName;

        protected global::System.Web.UI.WebControls.Label Permissions;

        protected global::System.Web.UI.WebControls.Label Phone;

        protected global::System.Web.UI.WebControls.Label Email;

        protected global::System.Web.UI.WebControls.Label Address;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_DashBoard;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_UserSetting;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_LoginRecord;
    }
}
