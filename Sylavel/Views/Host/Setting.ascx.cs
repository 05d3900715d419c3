using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sylavel.Views.Host
{
    /// <summary>
    /// 系統設定 的摘要描述
    /// </summary>
    public partial class Setting1 : System.Web.UI.UserControl
    {
        /// <summary>
        /// The child controls are added on every request, postbacks included, because dynamically
        /// loaded controls are not kept between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Ph_Page.Controls.Add(this.Page.LoadControl("/Views/Host/PageSetting.ascx"));
            Ph_Role.Controls.Add(this.Page.LoadControl("/Views/Host/RoleSetting.ascx"));
            Ph_Member.Controls.Add(this.Page.LoadControl("/Views/Host/MemberSetting.ascx"));

        }
    }
}
