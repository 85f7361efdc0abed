using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Expert;
using System.Security.Cryptography;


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

            if (Session["c"] != null)
            {
                int c = int.Parse(Session["c"].ToString());
                if (c > 5)
                {
                    Helper.Result(this, "你多次修改失败，系统暂停修改密码");
                    return;
                }
                c = c + 1;
                Session["c"] = c;
            }
            else
            {
                Session["c"] = 0;
            }



            if (UsersHelper.GetPwd(int.Parse(uid), display, pwds) == true)
            {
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
