using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ServiceDesk.Admin
{
    public class Admin : AdmMaster
    {
        protected ContentPlaceHolder head;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected ContentPlaceHolder ContentPlaceHolder1;
        protected ContentPlaceHolder footer;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!R.IsTeacher)
            {
                Response.Redirect("../deny.aspx");
            }
            CopyRight.Check(Page);
        }
        public string apppath = AppHelper.GetAppPath();
        /// <summary>
        /// Returns "layui-this" when the current file path starts with apppath + "admin/" + url,
        /// ignoring case. It is a prefix match: with apppath "/" and url "users", both
        /// /admin/users.aspx and /admin/users_edit.aspx match.
        /// </summary>
        public string GetCss(string url)
        {
            url = this.apppath + "admin/" + url;
            if (Request.CurrentExecutionFilePath.StartsWith(url, StringComparison.OrdinalIgnoreCase))
            {
                return "layui-this";
            }
            else
            {
                return "";
            }
        }

    }
}
