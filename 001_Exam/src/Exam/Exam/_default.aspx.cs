/*
 * Loads the current user's id and name into public fields the markup reads; path and treeid keep
 * their defaults.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace exam.exam
{
    public partial class _default : System.Web.UI.Page
    {
        public string path = "";
        public string treeid = "0";
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
        }
    }
}
