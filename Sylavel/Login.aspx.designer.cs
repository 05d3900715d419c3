namespace Sylavel
{
    public partial class Login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm FormList;

        protected global::System.Web.UI.WebControls.TextBox txtAccount_C;

        protected global::System.Web.UI.WebControls.TextBox txtPassword_C;

        protected global::System.Web.UI.WebControls.Button btnLogin_C;

        protected global::System.Web.UI.WebControls.Button btnRegister_C;
    }
}
