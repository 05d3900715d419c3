using Sylavel.Domin;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Sys
{
    /// <summary>
    /// Header_Mobile 的摘要描述
    /// </summary>
    public partial class Header_Mobile : System.Web.UI.UserControl
    {
        /// <summary>
        /// Nothing runs on load; the control shows only what its markup declares.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }

}
