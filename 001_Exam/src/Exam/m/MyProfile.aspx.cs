/*
 * Lets the current staff member set a new password. The first load shows their uid and username.
 * Submit passes the typed text through Helper.Encrypt and stores the result in users_users for
 * that uid.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.m
{
    public class MyProfile : System.Web.UI.Page
    {
        protected Label lbl_uid;
        protected TextBox username;
        protected TextBox pwd;
        protected Button txt_submits;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The uid is kept in the label text and read back on submit, so the label carries
                // the user's identity across the postback.
                this.lbl_uid.Text = ProfileHelper.GetStaffId;
                this.username.Text = DBHelper.Instance.ExeScalar("select username from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", this.lbl_uid.Text) }) + "";
                // A uid with no users_users row makes ExeScalar's result plus "" an empty string,
                // which disables submit.
                if (this.username.Text != "")
                {
                    txt_submits.Enabled = true;
                }
                else
                {
                    txt_submits.Enabled = false;
                }
            }
        }

        protected void txt_submits_Click(object sender, EventArgs e)
        {
            // An empty password box does nothing and shows no message.
            if (this.pwd.Text != "")
            {
                string newpwd = Helper.Encrypt(this.pwd.Text);
                SqlParameter[] p ={
                                      new SqlParameter("@password",newpwd),
                                      new SqlParameter("@uid",this.lbl_uid.Text)
                                  };
                DBHelper.Instance.ExeNonquery(" update users_users set password=@password where uid=@uid", p);
                Helper.Result(this, "修改成功");
            }

        }
    }
}
