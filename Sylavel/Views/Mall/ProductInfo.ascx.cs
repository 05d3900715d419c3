using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Mall
{
    public partial class ProductInfo : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // If there is no PID value, the hidden field gets an empty string instead.
            string ProductID =  Request["PID"] == null ? "" : Request["PID"].ToString();
            hidProductID.Value = ProductID;
        }
    }
}
