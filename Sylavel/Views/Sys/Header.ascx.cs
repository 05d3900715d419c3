using Sylavel.Domin;
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using static Sylavel.Domin.Models.AccountViewModel;
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;

namespace Sylavel.Views.Sys
{
    /// <summary>
    /// Header 的摘要描述
    /// </summary>
    public partial class Header : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This control does no redirect, so an empty name is still passed to GetAccount.
            string LoginName = Convert.ToString(Session["LoginName"] == null ? "" : Session["LoginName"]).Trim();
            lblAccountName.Text = LoginName;
            UserInfo userInfo = _accountcontroller.GetAccount(LoginName, "1");
            // A null or empty ImageUrl falls back to the default picture, for both images.
            UserImage.ImageUrl = !string.IsNullOrEmpty(userInfo.ImageUrl) ? userInfo.ImageUrl : "/Images/default.jpg";
            UserImage2.ImageUrl = !string.IsNullOrEmpty(userInfo.ImageUrl) ? userInfo.ImageUrl : "/Images/default.jpg";
            lblAccountName2.Text = LoginName;
            lblPremission.Text = userInfo.PermissionsDisplayName;
        }
        protected void btnLogOut_Click(object sender, EventArgs e)
        {
            // Stores "" rather than removing the key. The login checks trim and compare with "",
            // so either state means signed out.
            Session["LoginName"] = "";
            Response.Redirect("/Login");
        }
        private IAccountController _accountcontroller = new AccountController();
    }

}
