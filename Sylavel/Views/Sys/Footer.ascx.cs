/*
 * Exposes the current four-digit year and the FooterCompany app setting as public fields, both
 * read once when each control instance is constructed.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Sys
{
    public partial class Footer : System.Web.UI.UserControl
    {
        public string FooterYear = DateTime.Now.ToString("yyyy");
        public string FooterCompany = WebConfigurationManager.AppSettings["FooterCompany"];
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
