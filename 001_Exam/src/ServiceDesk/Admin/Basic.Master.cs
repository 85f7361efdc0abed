/*
 * Master page that declares its placeholders and script manager; unlike the Admin master, its
 * Page_Load makes no access check.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ServiceDesk.Admin
{
    public class Basic : AdmMaster
    {
        protected ContentPlaceHolder head;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected ContentPlaceHolder body;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
