// Stand-in for the portal's sign-in, which this module does not own: it signs in whoever its query
// string names, with no password, so the module can be run and tested on its own.
using System.Web;
using System.Web.SessionState;

namespace Stubs
{
    /// <summary>
    /// SignIn.axd?UserSysNo=1&amp;UserName=admin&amp;UnitNo=10&amp;Year=115&amp;MenuID=TRL01 puts the user's
    /// values into the session keys that basePage reads, then opens the list page with the MenuID.
    /// </summary>
    public class PortalSignIn : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            var query = context.Request.QueryString;
            context.Session["default_UserSysNo"] = query["UserSysNo"];
            context.Session["default_UserName"] = query["UserName"];
            context.Session["default_UnitNo"] = query["UnitNo"];
            context.Session["default_Year"] = query["Year"];
            context.Response.Redirect("~/FrmTrlCodeManintain/default.aspx?MenuID=" + HttpUtility.UrlEncode(query["MenuID"]));
        }
    }
}
