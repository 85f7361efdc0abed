/*
 * Admin landing page code-behind that sends any request whose current user id is below 1 to the
 * Worklog login page before anything else runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.admin
{
    public partial class Default : System.Web.UI.Page
    {
        public string apppath = AppHelper.GetAppPath();

        protected void Page_Load(object sender, EventArgs e)
        {

            if (UserHelper.GetUserId < 1)
            {
                Response.Redirect("~/Worklog/login.aspx");
            }

            if (UserHelper.IsInRole("administrators"))
            {

            }

          
        }
    }
}
