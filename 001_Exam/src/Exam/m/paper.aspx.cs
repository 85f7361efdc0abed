/*
 * Starts an exam attempt for the signed-in user on the paper named by activeid. It fills the
 * profile labels, works out the deadline string, and, unless a one-shot preview flag is set in
 * session, inserts an exam_answer row. The new row's id goes into hf_newid and the public newid
 * field. When the paper's times is positive, earlier attempts are counted first and the page
 * redirects away once the limit is reached.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace exam.m
{
    public class paper : System.Web.UI.Page
    {
        protected HiddenField hf_newid;
        protected Label lbl_displayname;
        protected Label lbl_dept;
        protected Label lbl_office;
        protected Label lbl_username;
        protected PlaceHolder ph_preview;

        public string activeid = "0";
        public string username = "";
        public string staffcode = "";
        public string dept = "";
        public string mobile = "";
        public string uid = "0";
        public string newid = "0";
        public string during = "";
        /// <summary>
        /// Computed once per page instance, when field initializers run.
        /// </summary>
        public string apppath = AppHelper.GetAppPath();
        protected void Page_Load(object sender, EventArgs e)
        {
            string papername = "";
            activeid = Request.QueryString["activeid"];
            uid = UserHelper.GetUserId.ToString();
            // The user must have a users_users row; with none, Rows[0] throws.
            DataSet dsUser = DBHelper.Instance.ExeDataSet("select displayname,username, department,office from users_users where uid="+uid);
            this.lbl_displayname.Text=dsUser.Tables[0].Rows[0]["displayname"].ToString();
            this.lbl_dept.Text=dsUser.Tables[0].Rows[0]["department"].ToString();
            this.lbl_office.Text=dsUser.Tables[0].Rows[0]["office"].ToString();
            this.lbl_username.Text= dsUser.Tables[0].Rows[0]["username"].ToString();
          
            // activeid is parsed as an int here, so a missing or non-numeric value throws before
            // the paper is read.
            DataSet ds = DBHelper.Instance.ExeDataSet("select title, times,during from exam_paper where id=" + int.Parse(activeid));
            int times = int.Parse(ds.Tables[0].Rows[0]["times"].ToString());
            papername = ds.Tables[0].Rows[0]["title"].ToString();

            // Holds the absolute end time as server-local text: loading at 10:00 with during 45
            // gives "yyyy-MM-dd 10:45:00".
            this.during = DateTime.Now.AddMinutes(int.Parse(ds.Tables[0].Rows[0]["during"].ToString())).ToString("yyyy-MM-dd HH:mm:ss");

            // Preview creates no exam_answer row, and resetting the flag makes the next load start
            // a real attempt.
            if ((Session["view"] + "") == "1")
            {
                ph_preview.Visible = true;
                Session["view"] = "0";
                return;
            }
            // times of zero or less means unlimited attempts. Example: with times 2 and two
            // existing rows for this uid and paper, the user is sent to default.aspx.
            if (times > 0)
            {
                int qtimes = int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from exam_answer where uid=" + uid + " and activeid=" + int.Parse(activeid)).ToString());
                if (qtimes >= times)
                {
                    Helper.Result(this, "您已经考过此试卷", "default.aspx");
                    return;
                }
                else
                {
                    SqlParameter[] p ={
                                          new SqlParameter("@username",this.lbl_username.Text),
                                          new SqlParameter("@displayname",lbl_displayname.Text),
                                          new SqlParameter("@dept",lbl_dept.Text),
                                          new SqlParameter("@office",lbl_office.Text),
                                          new SqlParameter("@papername",papername)
                                      };
                    // The insert and SCOPE_IDENTITY run in one batch, so the value returned is the
                    // id of the row just added, converted to a string.
                    this.newid = DBHelper.Instance.ExeScalar(" insert into exam_answer (activeid, uid, username, displayname, dept, office,adddate,papername) values (" + int.Parse(activeid) + ", " + uid + ",@username,@displayname,@dept,@office,getdate(),@papername ); select SCOPE_IDENTITY() ", p) + "";
                    hf_newid.Value = this.newid;
                }
            }
            else
            {
                // Same insert as in the limited branch, but without counting earlier attempts.
                SqlParameter[] p ={
                                      new SqlParameter("@username",lbl_username.Text),
                                      new SqlParameter("@displayname",lbl_displayname.Text),
                                      new SqlParameter("@dept",lbl_dept.Text),
                                      new SqlParameter("@office",lbl_office.Text),
                                      new SqlParameter("@papername",papername)
                                  };
                this.newid = DBHelper.Instance.ExeScalar(" insert into exam_answer (activeid, uid, username, displayname, dept, office,adddate,papername) values (" + int.Parse(activeid) + ", " + uid + ",@username,@displayname,@dept,@office,getdate(),@papername ); select SCOPE_IDENTITY() ", p) + "";

                hf_newid.Value = this.newid;
            }
        }

    }
}
