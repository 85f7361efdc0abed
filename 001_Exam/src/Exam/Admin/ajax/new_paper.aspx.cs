/*
 * Creates an exam paper from an AJAX request. It first inserts the paper row, then adds each
 * question id in the semicolon-separated tids value as a paper item carrying that question's
 * score. Last, it calls ExamHelper.SaveExam for the new paper. It writes "-1" when the caller is
 * not a teacher and "1" once every step completes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace exam.Admin.ajax
{
    public partial class new_paper : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!R.IsTeacher)
            {
                Response.Write("-1");
                return;
            }
            string papername = Server.UrlDecode(Request["papername"] ?? "");
            string catname = "";

            // Today is formatted as a day first, so nextweek is midnight of the seventh day after
            // it.
            string now = DateTime.Today.ToString("yyyy-MM-dd");
            string nextweek = DateTime.Parse(now).AddDays(7).ToString("yyyy-MM-dd");

            string tids = Server.UrlDecode(Request["tids"] ?? "");
            // SCOPE_IDENTITY in the same batch returns the id of the row just inserted, and that
            // id becomes sid for the item rows. Apostrophes are doubled so names stay inside their
            // string literals.
            string sql = "insert into exam_paper(uid,username,title,adddate,begintime,endtime,during,ispublish,times,catname) values(" + UserHelper.GetUserId + ",'" + (UserHelper.GetUserName ?? "").Replace("'", "''") + "','" + papername.Replace("'", "''") + "',getdate(),'" + now + "','" + nextweek + "',60,1,1,'" + catname + "');  select SCOPE_IDENTITY() ";
            string sid = DBHelper.Instance.ExeScalar(sql);

            // Splitting can give empty entries, e.g. "5;9;" gives "5", "9" and "", and the loop
            // skips the empty ones.
            string[] tid = tids.Split(';');
            SqlConnection conn = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            try
            {
            conn.Open();
            // orderid counts only inserted items, so a question skipped for lacking a score leaves
            // no gap in the order.
            int orderid = 0;
            foreach (string id in tid)
            {
                if (id != "")
                {
                    string score = "";
                    cmd.CommandText = "select score from math_question_lists where id=" + int.Parse(id);
                    score = Convert.ToString(cmd.ExecuteScalar());
                    // A missing question row or a null score converts to an empty string, and that
                    // question is left out of the paper.
                    if (score == "")
                        continue;
                    cmd.CommandText = "insert into exam_paper_tid(sid,tid,orderid,points) values(" + sid + "," + int.Parse(id) + "," + orderid.ToString() + "," + score + ");";
                    cmd.ExecuteNonQuery();
                    orderid++;
                }
            }
            }
            finally
            {
                // Closes the connection even when a parse or insert throws. The exception still
                // propagates, so SaveExam is not called and "1" is not written.
                conn.Close();
            }
            ExamHelper.SaveExam(int.Parse(sid));

            Response.Write(1);

        }
    }
}
