using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using Sylavel.Domin;
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using static Sylavel.Domin.Models.CommonModel;
namespace Sylavel.Views.Sys
{
    /// <summary>
    /// SubHeader 的摘要描述
    /// </summary>
    public partial class SubHeader : System.Web.UI.UserControl
    {
        /// <summary>
        /// Checks sign-in and that the current path belongs to the role's menu, then fills in the
        /// title and breadcrumbs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string PagePath = HttpContext.Current.Request.Url.AbsolutePath;
            string LoginName = Convert.ToString(Session["LoginName"] == null ? "" : Session["LoginName"]).Trim();

            if (LoginName == "")
            {
                string ReturnUrl = HttpUtility.UrlEncode(PagePath);
                Response.Redirect("/Login?ReturnUrl=" + ReturnUrl);
            }
            UserInfo userInfo = _commoncontroller.GetUserInfo(LoginName,"1");   
            List<_sys_Pages> userMenu = _commoncontroller.GetMenu(userInfo.RoleID);
       
            // With an empty menu no path check runs, and the title and breadcrumbs stay empty.
            if (userMenu.Any())
            {          
                // The dashboard path is always allowed.
                if (PagePath != "/" + ProjectName + "/index")
                {
                    if (!userMenu.Where(x => x.Url == PagePath).Any())
                    {
                        Response.Redirect("~/" + ProjectName + "/index");
                    }

                    // For unknown paths the redirect above ends the response, so thisPage is
                    // always found here.
                    var thisPage = userMenu.Where(x => x.Url == PagePath).FirstOrDefault();
                    var ParentPage = userMenu.Where(x => x.Id == thisPage.ParentId).FirstOrDefault();
                    this.lit_Title.Text = "<h3 class=\"kt-subheader__title\">" + thisPage.Name + "</h3>";
                    // ParentPage is null for a page with no parent row, and ?. then leaves the
                    // link text empty. The link points to the dashboard, not to the parent page.
                    this.lit_Parent.Text = "<a href=\"/" + ProjectName + "/index\" class=\"kt-subheader__breadcrumbs-link\">" + ParentPage?.Name + "</a>";
                    this.lit_Page.Text = "<a href=\"" + thisPage.Url + "\" class=\"kt-subheader__breadcrumbs-link\">" + thisPage.Name + "</a>";
                    this.Page.Title = thisPage.Name;
                }
                else
                {
                    this.lit_Title.Text = "<h3 class=\"kt-subheader__title\">個人面板</h3>";
                }
            }

        }
        private ICommonController _commoncontroller = new CommonController();
        private string ProjectName = WebConfigurationManager.AppSettings["ProjectName"];
    }

}
