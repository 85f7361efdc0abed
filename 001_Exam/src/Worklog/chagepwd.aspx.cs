/*
 * Handles the password-reset form. It takes uid and code from the query string, counts attempts
 * per uid in the application cache, and passes the new password to UsersHelper.GetPwd. On success
 * it deletes the matching users_getpwd row and redirects to login.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Expert;
using System.Security.Cryptography;
using System.Web.Caching;


namespace Worklog
{
    public partial class chagepwd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {

            string uid = Request.QueryString["uid"];
            string display = Request.QueryString["code"];
            string pwds = pwd.Text;

            // int.Parse throws on a missing or non-numeric uid before any counting happens. The
            // first attempt stores 0, and each later attempt stores the count plus one, with a
            // fresh absolute expiry of Session.Timeout minutes. Successful attempts count too.
            // Seven submissions go through inside the window, storing 0 through 6, and the eighth
            // is refused.
            string ckey = "chagepwd_c_" + int.Parse(uid);
            if (HttpRuntime.Cache[ckey] != null)
            {
                int c = int.Parse(HttpRuntime.Cache[ckey].ToString());
                if (c > 5)
                {
                    Helper.Result(this, "你多次修改失败，系统暂停修改密码");
                    return;
                }
                c = c + 1;
                HttpRuntime.Cache.Insert(ckey, c, null, DateTime.UtcNow.AddMinutes(Session.Timeout), Cache.NoSlidingExpiration);
            }
            else
            {
                HttpRuntime.Cache.Insert(ckey, 0, null, DateTime.UtcNow.AddMinutes(Session.Timeout), Cache.NoSlidingExpiration);
            }



            // Only a true result from GetPwd counts as success. The attempt counter has already
            // been raised before this check.
            if (UsersHelper.GetPwd(int.Parse(uid), display, pwds) == true)
            {
                // Removes the reset record for this uid and code, so later submissions no longer
                // find it.
                string sql = "delete from users_getpwd where display=" + int.Parse(Request.QueryString["code"]) + " and uid=" + int.Parse(Request.QueryString["uid"]);
                DBHelper.Instance.ExeNonquery(sql);
                Helper.Result(this, "修改成功", "login.aspx");
            }
            else
            {
                Helper.Result(this, "修改失败，验证码已经过期");
            }

        }
    }
}
