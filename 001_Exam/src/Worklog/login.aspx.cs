/*
 * Checks a user name and password against users_users, then fills the session with the user's id,
 * name and staff code and redirects. The typed password goes through Helper.Encrypt before the
 * comparison, so the table holds the Helper.Encrypt form. The redirect target depends on
 * R.IsTeacher, which is read only after the session keys are set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Worklog
{
    /// <summary>
    /// Sign-in of the newer folders: user name and password against users_users; staff (users_usersinroles) go to
    /// the exam administration, students to their exams.
    /// </summary>
    public partial class login : System.Web.UI.Page
    {
        protected TextBox username;
        protected TextBox pwd;
        protected Button btn_login;

        protected void btn_login_Click(object sender, EventArgs e)
        {
            // The query is parameterised. The user name is trimmed but the password is not, so
            // spaces typed in the password count.
            DataSet ds = DBHelper.Instance.ExeDataSet("select uid, username, displayname, staffcode from users_users where username=@username and password=@password",
                new SqlParameter[] { new SqlParameter("@username", username.Text.Trim()), new SqlParameter("@password", Helper.Encrypt(pwd.Text)) });
            if (ds.Tables[0].Rows.Count == 0)
            {
                Helper.Result(this, "用户名或密码错误");
                return;
            }
            // If several rows match, only the first one is used.
            DataRow row = ds.Tables[0].Rows[0];
            // The keys are written before Response.Redirect, which ends the request by default.
            Session["SessionMyID"] = Convert.ToInt32(row["uid"]);
            Session["username"] = row["username"].ToString();
            Session["staffcode"] = row["staffcode"].ToString();
            Response.Redirect(R.IsTeacher ? "../Exam/Admin/Default.aspx" : "../Exam/Exam/default.aspx");
        }
    }
}
