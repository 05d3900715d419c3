/*
 * Registers three page routes: a bare segment maps to the same-named .aspx page, with an empty
 * path giving Login, and one or two segments under Sylavel all go to Sylavel.aspx.
 */
using System.Web.Routing;

namespace Sylavel
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapPageRoute("Root", "{pp}", "~/{pp}.aspx", true, new RouteValueDictionary { { "pp", "Login" } });
            routes.MapPageRoute("SylavelRoot", "Sylavel/{pp}", "~/Sylavel.aspx", true, new RouteValueDictionary { { "pp", "index" } });
            routes.MapPageRoute("SylavelFRoot", "Sylavel/{folder}/{pp}", "~/Sylavel.aspx", true, new RouteValueDictionary { { "folder", "index" }, { "pp", "index" } });
        }
    }   
}
