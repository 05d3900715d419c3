/*
 * Fills the sidebar on every page load by loading the Aside_Menu user control into the
 * Ph_Aside_Menu placeholder.
 */
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Sylavel.Views.Sys
{
    public partial class Aside : System.Web.UI.UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Ph_Aside_Menu.Controls.Add(Page.LoadControl("/Views/Sys/Aside_Menu.ascx"));
        }
    }
}
