/*
 * The dashboard panel control has an empty Page_Load, so it adds no server-side behaviour.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Sys
{
    public partial class DashBoard : System.Web.UI.UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
