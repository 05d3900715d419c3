/*
 * Renders the home page. It fills profile labels for the user in session from the account
 * controller, then loads the dashboard, user-setting and login-record controls into their
 * placeholders. The profile is filled before the panels are added.
 */
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views
{
    public partial class index : System.Web.UI.UserControl
    {
        IAccountController _accountcontroller = new AccountController();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session value becomes an empty string, and this control does not redirect,
            // so GetAccount is then called with "".
            string sLoginName = Convert.ToString(Session["LoginName"] ?? "").Trim();
            ShowProfile(sLoginName);
            //首頁事件面板
            this.PH_DashBoard.Controls.Add(Page.LoadControl("/Views/Sys/DashBoard.ascx"));
            //個人訊息面板
            this.PH_UserSetting.Controls.Add(Page.LoadControl("/Views/Sys/UserSetting.ascx"));
            //登入紀錄面板
            this.PH_LoginRecord.Controls.Add(Page.LoadControl("/Views/Sys/LoginRecord.ascx"));

        }

        private void ShowProfile(string sLoginName)
        {
            var result = _accountcontroller.GetAccount(sLoginName, "1");
            // Each field falls back when the account value is null or empty: the image falls back
            // to /Images/default.jpg, Phone, Email and Address to "未設定", the name to "尚未取名", and
            // Permissions to blank.
            UserImage.ImageUrl = !string.IsNullOrEmpty(result.ImageUrl) ? result.ImageUrl : "/Images/default.jpg";
            UserName.Text = !string.IsNullOrEmpty(result.UserName) ? result.UserName : "尚未取名";
            Permissions.Text = !string.IsNullOrEmpty(result.PermissionsDisplayName) ? result.PermissionsDisplayName : "";
            Phone.Text = !string.IsNullOrEmpty(result.Phone) ? result.Phone : "未設定";
            Email.Text = !string.IsNullOrEmpty(result.Email) ? result.Email : "未設定";
            Address.Text = !string.IsNullOrEmpty(result.AddressLine) ? result.AddressLine : "未設定";

        }


    }
}
