namespace Sylavel.Views.Mall
{
    public partial class ProductInfo
    {
        protected global::System.Web.UI.WebControls.HiddenField hidProductID;
    }
}
