/*
 * Handles the login page: the button checks credentials through the account controller, stores the
 * account name in session on success, then redirects to a local ReturnUrl or to the project's
 * index page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using Sylavel.Domin.Models;
using Sylavel.Domin.Controller;

namespace Sylavel
{
    public partial class Login : System.Web.UI.Page
    {
        IAccountController _accountcontroller = new AccountController();
        public string CompanyName = WebConfigurationManager.AppSettings["CompanyName"];
        private string ProjectName = WebConfigurationManager.AppSettings["ProjectName"];

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = CompanyName + "登入";
        }

        protected void btnLogin_C_Click(object sender, EventArgs e)
        {
            string ReturnURL = HttpUtility.UrlDecode(Request["ReturnUrl"] ?? "");
            string Account = txtAccount_C.Text; 
            AccountViewModel.UserInfo result = null;
            // A MySystemException is swallowed and leaves result null, so a failed login sets no
            // session value but still goes through the same redirects below.
            try { result = _accountcontroller.Login(new AccountModel.Login() { Account = Account, Password = txtPassword_C.Text }, Request.UserHostAddress); }
            catch (MySystemException) { }
            if (result != null)
            {
                Session["LoginName"] = result.Account;
            }
            // Only paths starting with a single slash are followed; "//host" and "/\host" are
            // rejected because browsers can read them as addresses on another host.
            if (ReturnURL.StartsWith("/") && !ReturnURL.StartsWith("//") && !ReturnURL.StartsWith("/\\"))
            {
                // Response.Redirect ends the response by throwing, so the fallback redirect below
                // runs only when this test fails.
                Response.Redirect(ReturnURL);
            }
            Response.Redirect("~/"+ ProjectName + "/index");
        }

        protected void btnRegister_C_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Register");
        }
    }
}
