namespace Sylavel
{
    public partial class Register
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm FormList;

        protected global::System.Web.UI.WebControls.Button btnLogin_C;
    }
}
