namespace Sylavel.Views.Products
{
    public partial class SupplierEditProduct
    {
        protected global::System.Web.UI.WebControls.Literal lblMode;

        protected global::System.Web.UI.WebControls.Literal lblID;

        protected global::System.Web.UI.WebControls.HiddenField hidProductID;
    }
}
