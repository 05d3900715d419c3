/*
 * Builds the shared layout page for the routes under Sylavel: it fills the aside, header,
 * subheader and footer placeholders with fixed user controls, picks the body control from the
 * route values, appends each .ascx in the ModalTemplate folder, and exposes the ProjectName
 * setting in a hidden field.
 */
using System;
using System.Web.UI;
using System.IO;
using System.Collections.Generic;
using System.Web.Configuration;

namespace Sylavel
{
    public partial class Sylavel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string folder = (string)Page.RouteData.Values["folder"] ?? "";//folder的Key是在RouteConfig的MapPageRoute的url內
            string page = (string)Page.RouteData.Values["pp"] ?? "";//pp的Key是在RouteConfig的MapPageRoute的url內
            Ph_Aside.Controls.Add(Page.LoadControl("/Views/Sys/Aside.ascx"));
            Ph_header_mobile.Controls.Add(Page.LoadControl("/Views/Sys/Header_Mobile.ascx"));
            Ph_Header.Controls.Add(Page.LoadControl("/Views/Sys/Header.ascx"));
            Ph_SubHeader.Controls.Add(Page.LoadControl("/Views/Sys/SubHeader.ascx"));
            // A page value of index loads /Views/index.ascx whatever the folder, e.g.
            // Sylavel/Orders/index loads /Views/index.ascx.
            if (page == "index")
            {
                Ph_Body.Controls.Add(Page.LoadControl("/Views/" + page + ".ascx"));
            }
            else if (folder == "" || folder == "index")
            {
                Ph_Body.Controls.Add(Page.LoadControl("/Views/" + page + ".ascx"));
            }
            else
            {
                // For example Sylavel/Orders/List loads /Views/Orders/List.ascx.
                Ph_Body.Controls.Add(Page.LoadControl("/Views/" + folder + "/" + page + ".ascx"));
            }
            Ph_Footer.Controls.Add(Page.LoadControl("/Views/Sys/Footer.ascx"));
            var directory = new DirectoryInfo(Server.MapPath("/Views/ModalTemplate"));
            List<string> filename = new List<string>();
            foreach (var file in directory.GetFiles())
            {
                // The extension test is case-sensitive, so a file ending in .ASCX is not loaded.
                if (file.Extension == ".ascx")
                {
                    filename.Add(file.Name);
                }
            }
            foreach (string str in filename)
            {
                var path = "/Views/ModalTemplate/" + str;
                // Templates are added in the order GetFiles returns them; the code does not sort
                // them.
                TMP_Panel.Controls.Add(Page.LoadControl(path));
            }
            string ProjectName = WebConfigurationManager.AppSettings["ProjectName"];
            hidProjectName.Value = ProjectName;
        }
    }
}
