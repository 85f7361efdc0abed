/*
 * Prepares the exam-taking page for the signed-in user. It loads the user's profile row into the
 * labels, then loads the paper's title, attempt limit (times) and duration (during). From the
 * duration it computes a deadline string. If the session carries the one-shot preview flag, it
 * shows the preview placeholder and writes no answer row. Otherwise it counts the user's existing
 * answer rows for this paper and stops with a message once the limit is reached. If the limit is
 * not reached, it inserts a new exam_answer row and puts that row's identity in hf_newid and
 * newid. The labels must be filled before the insert because the insert copies their text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


namespace exam.Exam
{
    public partial class Paper : System.Web.UI.Page
    {
        /// <summary>
        /// Paper id taken from the query string; it serves both as the exam_paper key and as the
        /// activeid written on answer rows.
        /// </summary>
        public string activeid = "0";
        public string username = "";
        public string staffcode = "";
        public string dept = "";
        public string mobile = "";
        public string uid = "0";
        public string newid="0";
        public string during="";
        /// <summary>
        /// Deadline as text, set in Page_Load to now plus the paper's duration in minutes.
        /// </summary>
        public string apppath = AppHelper.GetAppPath();
        protected void Page_Load(object sender, EventArgs e)
        {
            string papername = "";

            activeid = Request.QueryString["activeid"];
            uid = UserHelper.GetUserId.ToString();


            // Rows[0] expects the uid to exist in users_users; with no matching row this indexer
            // throws before anything is shown.
            DataRow dr = DBHelper.Instance.ExeDataSet("select displayname,username, department,office from users_users where uid=" + uid).Tables[0].Rows[0];
            lbl_displayname.Text = dr["displayname"].ToString();

            lbl_dept.Text = dr["department"].ToString();

            lbl_office.Text = dr["office"].ToString();

            lbl_username.Text = dr["username"].ToString();

            // If activeid is missing, int.Parse receives null and throws. If it is not a number,
            // it throws a FormatException. Either way no answer row is created.
            DataRow dr2 = DBHelper.Instance.ExeDataSet("select title, times,during from exam_paper where id=" + int.Parse(activeid).ToString()).Tables[0].Rows[0];
            int times = int.Parse(dr2["times"].ToString());
            papername = dr2["title"].ToString();

            // For example, a load at 2:00:00 PM with during = 90 gives the same day at 3:30:00 PM,
            // formatted as yyyy-MM-dd HH:mm:ss with a 24-hour clock.
            during = DateTime.Now.AddMinutes(int.Parse(dr2["during"].ToString())).ToString("yyyy-MM-dd HH:mm:ss");

           

            // The preview flag is consumed here: it is reset to "0", so only the single load right
            // after it was set shows the preview.
            if ((Session["view"]?.ToString() ?? "") == "1")
            {
                ph_preview.Visible = true;
                Session["view"] = "0";
            }
            else
            {
                int pycount;
                // A times of 0 or less means no limit, and the else branch inserts without
                // counting. With times = 2 and two existing rows, pycount is 2 >= 2, so the user
                // gets the message and is sent to default.aspx.
                if (times > 0)
                {
                    pycount = int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from exam_answer where uid=" + uid + " and activeid=" + activeid).ToString());

                    if (pycount >= times)
                    {
                        Helper.Result(this, "您已经考过此试卷", "default.aspx");
                        return;
                    }

                    // SCOPE_IDENTITY in the same batch returns the id of this insert. If the
                    // scalar comes back null, newid becomes an empty string.
                    newid = DBHelper.Instance.ExeScalar(" insert into exam_answer (activeid, uid, username, displayname, dept, office,adddate,papername) values (" + activeid + ", " + uid
                        + ",'" + Quote(lbl_username.Text) + "', '" + Quote(lbl_displayname.Text) + "', '" + Quote(lbl_dept.Text) + "','" + Quote(lbl_office.Text) + "',getdate(),'"+Quote(papername)+"' ); select SCOPE_IDENTITY() ")?.ToString() ?? "";
                    hf_newid.Value = newid;

                }
                else
                {
                    newid = DBHelper.Instance.ExeScalar(" insert into exam_answer (activeid, uid, username, displayname, dept, office,adddate,papername) values (" + activeid + ", " + uid + ",'" + Quote(lbl_username.Text) + "', '" + Quote(lbl_displayname.Text) + "', '" + Quote(lbl_dept.Text) + "','" + Quote(lbl_office.Text) + "',getdate(),'" + Quote(papername) + "' ); select SCOPE_IDENTITY() ")?.ToString() ?? "";
                    hf_newid.Value = newid;

                }
            }
            

        }

        /// <summary>
        /// Doubles single quotes so text can sit inside a quoted SQL literal, e.g. O'Neil becomes
        /// O''Neil. Null becomes an empty string.
        /// </summary>
        private static string Quote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
