/*
 * Builds the sidebar navigation HTML for the user named in session and writes it into the lit_Menu
 * literal. With no login name in session, it redirects to /Login and passes the current path as
 * ReturnUrl. Otherwise it fetches the user's info and then the menu entries for that user's role
 * through the common controller. A fixed dashboard link comes first, followed by one collapsible
 * group per Kind "1" entry. Each group holds its child entries, and a child whose Url equals the
 * request path is marked active and opens its group.
 */
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Sys
{
    public partial class Aside_Menu : System.Web.UI.UserControl
    {
        /// <summary>
        /// A new controller instance is created with each control instance, so nothing is shared
        /// between requests.
        /// </summary>
        ICommonController _commoncontroller = new CommonController();
        protected void Page_Load(object sender, EventArgs e)
        {
            // AbsolutePath excludes the query string, so "/Orders?id=3" is compared as "/Orders"
            // in the active-item test below.
            string sUrl = HttpContext.Current.Request.Url.AbsolutePath;
            string sProjectName = WebConfigurationManager.AppSettings["ProjectName"];
            string sLoginName = Convert.ToString(Session["LoginName"] ?? "").Trim();
            if (sLoginName == "")
            {
                string returnUrl = HttpUtility.UrlEncode(sUrl);
                // Response.Redirect(string) ends the response, so the menu is never built for an
                // anonymous request.
                Response.Redirect("/Login?ReturnUrl=" + returnUrl);
            }
            // The returned RoleID selects which menu entries GetMenu returns.
            var oResult = _commoncontroller.GetUserInfo(sLoginName, "1");
            var sb = "";
            sb += "<li class=\"kt-menu__item  kt-menu__item--submenu\">\r\n                                  <a href=\"/" + sProjectName + "/index\" class=\"kt-menu__link kt-menu__toggle\"><i class=\"kt-menu__link-icon fas fa-tachometer-alt\"></i><span class=\"kt-menu__link-text\">主控版</span></a>\r\n                              </li>";
            //主選單
            var resultAllMenu = _commoncontroller.GetMenu(oResult.RoleID);
            // Top-level groups are the Kind "1" entries, and each group's children are matched by
            // ParentId against the same result set.
            var list = resultAllMenu.Where(x => x.Kind == "1").ToList();

            foreach (var parentMenu in list)
            {
                // This is set when any visible child matches the current path, and it adds
                // kt-menu__item--open to the group.
                bool iActive = false; //判斷是否父選單要開啟
                string RoleSub = "";
                //選單
                var listSub = resultAllMenu.Where(x => x.ParentId == parentMenu.Id).ToList();

                foreach (var oItem in listSub)
                {
                    // A Sort value of 0 keeps a child entry out of the menu.
                    if (oItem.Sort != 0)
                    {
                        string ActiveSub = "";
                        // An exact string match is used, so "/Proj/List" does not activate an
                        // entry whose Url is "/Proj/List/".
                        if (oItem.Url == sUrl)
                        {
                            ActiveSub = "kt-menu__item--active";
                            iActive = true;
                        }

                        RoleSub += "<li class=\"kt-menu__item " + ActiveSub + "\"><a href=\"" + oItem.Url + "\" class=\"kt-menu__link \"><i class=\"kt-menu__link-bullet kt-menu__link-bullet--dot\"><span></span></i><span class=\"kt-menu__link-text\">" + oItem.Name + "</span></a></li>";

                    }
                }
                string strChose = (iActive == true) ? "kt-menu__item--open" : "";

                // The group repeats its own name as a non-link parent heading before the child
                // items.
                sb += "<li class=\"kt-menu__item  kt-menu__item--submenu " + strChose + "\">\r\n" +
                                   "                                        <a href=\"javascript:;\" class=\"kt-menu__link kt-menu__toggle\"><i class=\"kt-menu__link-icon " + parentMenu.Icon + "\"></i><span class=\"kt-menu__link-text\">" + parentMenu.Name + "</span><i class=\"kt-menu__ver-arrow la la-angle-right\"></i></a>\r\n" +
                "                                        <div class=\"kt-menu__submenu \">\r\n" +
                "                                            <span class=\"kt-menu__arrow\"></span>\r\n" +
                "                                            <ul class=\"kt-menu__subnav\">\r\n" +
                "                                                <li class=\"kt-menu__item  kt-menu__item--parent\"><span class=\"kt-menu__link\"><span class=\"kt-menu__link-text\">" + parentMenu.Name + "</span></span></li>\r\n" +
                "                                                " + RoleSub + "\r\n" +
                "                                            </ul>\r\n" +
                "                                        </div>\r\n" +
                "                                    </li>";

            }
            // The literal receives the whole concatenated string in one assignment.
            lit_Menu.Text = sb;
        }


    }
}
