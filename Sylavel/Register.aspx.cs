/*
 * Serves the registration page; its only server action sends the user to ~/Login, which the root
 * route maps to Login.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel
{
    public partial class Register : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnLogin_C_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Login");
        }
    }
}
