using Sylavel.Domin.Controller;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Products
{
    public partial class SupplierEditProduct : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // If there is no ID value, the string is empty, and an empty ID selects add mode
            // below.
            string ID = Request["ID"] == null ? "" : Request["ID"].ToString();
            hidProductID.Value = ID;
            // A non-empty ID means edit mode, with a read-only ID input named ID.
            if(ID!="")
            {
                lblMode.Text = "<i class=\"fas fa-pen\"></i>編輯";
                lblID.Text = "<input class=\"form-control-plaintext\" id=\"ID\" name=\"ID\" readonly />";
            }
            else
            {
                lblMode.Text = "<i class=\"fas fa-plus\"></i>新增";
                // Add mode still posts an ID field, but its value is empty.
                lblID.Text = "<label class=\"form-control-plaintext\">系統自動帶入</label>\r\n                                <input type=\"hidden\" id=\"ID\" name=\"ID\" value=\"\">";
            }
        }
    }
}
