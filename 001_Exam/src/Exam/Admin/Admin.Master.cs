using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.admin
{
    public class Admin : System.Web.UI.MasterPage
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder head;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
        protected System.Web.UI.WebControls.ContentPlaceHolder footer;

        public string apppath = AppHelper.GetAppPath();
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {

            DNHelper.CopyRight.Check(this.Page);


        }


        /// <summary>
        /// Puts the app path and "exam/admin/" in front of url and returns "layui-this" when the
        /// executing path starts with that, ignoring case. With app path "/" and url "paper_list",
        /// "/Exam/Admin/paper_list.aspx" matches. Because this is a prefix test, a short url also
        /// matches longer page names that begin with it.
        /// </summary>
        public string GetCss(string url)
        {
            url = apppath + "exam/admin/" + url;
            if (Request.CurrentExecutionFilePath.StartsWith(url, StringComparison.OrdinalIgnoreCase)) //支持忽略大小写
                return "layui-this";
            else
                return "";
        }
    }
}
