/*
 * Logs the current user out when the page loads. It abandons the session, expires the staffid
 * cookie and then calls UsersHelper.Logout.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DNHelper;

namespace Book
{
    public partial class Logout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            Session.Abandon();
            Session["SessionMyID"] = null;
            string gp = System.Web.HttpContext.Current.Request.ApplicationPath;

            if (Helper.GetWebconfig("apppath") != "")
            {
                gp = Helper.GetWebconfig("apppath");
            }

            System.Web.HttpContext.Current.Response.Cookies["staffid"].Path = "/";
            // Setting the expiry a day in the past, on the matching "/" path, makes the browser
            // discard the cookie.
            System.Web.HttpContext.Current.Response.Cookies["staffid"].Expires = System.DateTime.Now.AddDays(-1);
            UsersHelper.Logout();

        }
    }
}
