using Sylavel.Domin;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.ErrorPage
{
    public partial class _404Page : System.Web.UI.Page
    {
        /// <summary>
        /// Nothing runs on load; the page shows only what its markup declares.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
