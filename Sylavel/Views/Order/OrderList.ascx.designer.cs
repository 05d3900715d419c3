namespace Sylavel.Views.Order
{
    public partial class OrderList
    {
        protected global::System.Web.UI.WebControls.Literal CreateFunction;

        protected global::System.Web.UI.WebControls.Literal Buttons;
    }
}
