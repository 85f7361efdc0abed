/*
 * Serves the scoring list for one paper and several AJAX actions on it, chosen by the t request
 * value. t=del deletes an answer. t=autoscore marks every unreviewed answer of a paper as reviewed
 * and names each one's grade from its total. t=setscore stores teacher-entered scores with their
 * score name. Otherwise, a first load shows the paper's maximum points, the export button writes
 * all answers to an Excel file, and the remaining helpers format list rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using NPOI.SS.UserModel;
namespace exam.exam
{
    public partial class score_list : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "del")
            {
                SqlParameter[] delps = new SqlParameter[]{
                    new SqlParameter("@id",Request["id"])
                };
                DBHelper.Instance.ExeNonquery(" delete from exam_answer where id=@id", delps);
                Response.End();
            }
            else if (Request["t"] == "autoscore")
            {
                // Here id is the paper's activeid, not an answer id, and totalscore is the maximum
                // each result is graded against.
                int id = int.Parse(Request["id"]);
                int total_score = int.Parse(Request["totalscore"]);
                string sql = "SELECT id, score1,score2 from exam_answer where ispy=0 and activeid=" + id;

                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                string username = UserHelper.GetUserName;
                int pyuid = UserHelper.GetUserId;

                // All updates go into one batch. Each row gets its own numbered parameter, e.g.
                // @scorename0 and @scorename1, while @pyname is shared by all rows.
                string sql2 = "";
                List<SqlParameter> ps = new List<SqlParameter>();
                ps.Add(new SqlParameter("@pyname", username ?? ""));
                int n = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // An empty or null score column makes float.Parse throw, which stops the
                    // action before the batch runs.
                    float score1 = float.Parse(dr["score1"].ToString());
                    float score2 = float.Parse(dr["score2"].ToString());
                    // The score name comes from ScoreHelper, given the combined score and the
                    // paper total.
                    string scorename = ScoreHelper.GetScoreName(score1 + score2, total_score);

                    sql2 += "update exam_answer set   ispy=1, pydate=getdate(), pyname=@pyname, scorename=@scorename" + n + " where id=" + dr["id"] + "; ";
                    ps.Add(new SqlParameter("@scorename" + n, scorename ?? ""));
                    n++;
                }
                // Skips the call when the paper has no unreviewed answers, so no empty batch is
                // sent.
                if (sql2 != "")
                {
                    DBHelper.Instance.ExeNonquery(sql2, ps.ToArray());
                }
                Response.End();
            }
            else if (Request["t"] == "setscore")
            {
                // In this branch id is the answer row id.
                int id = int.Parse(Request["id"]);
                int total_score = int.Parse(Request["totalscore"]);

                float score1 = float.Parse(Request["score1"]);
                float score2 = float.Parse(Request["score2"]);


                string scorename = ScoreHelper.GetScoreName(score1 + score2, total_score);

                SqlParameter[] ps = new SqlParameter[]{
                    new SqlParameter("@pyname",UserHelper.GetUserName ?? ""),
                    new SqlParameter("@scorename",scorename ?? "")
                };
                // The two floats are formatted into the SQL text, while the reviewer name and
                // score name go in as parameters.
                DBHelper.Instance.ExeNonquery(" update exam_answer set  score1=" + score1 + ", score2=" + score2 + ", ispy=1,pydate=getdate(), pyname=@pyname, scorename=@scorename where id=" + id, ps);
                try
                {
                    Response.End();
                }
                catch { Response.Write(scorename); }
            }
            else if (!Page.IsPostBack)
            {
                // Only this branch needs activeid; the summed points of the paper's items fill the
                // total label.
                int activeid = int.Parse(Request["activeid"]);
                txt_totalscore.Text = DBHelper.Instance.ExeScalar("select SUM(points) from exam_paper_tid where sid=" + activeid);
            }
        }

        /// <summary>
        /// Exports every answer of the paper, highest combined score first, with the column aliases
        /// as headers. It writes them to a new .xlsx named by a GUID under ../temp, then redirects
        /// the browser to that file.
        /// </summary>
        protected void btn_Click(object sender, EventArgs e)
        {
            string sql = "";
            sql = @"select  
displayname 考生姓名,dept 考生部门,papername 试卷名称,adddate 考试试卷,score1 客观题分数,score2 主观题分数, score1+score2 总分, scorename 分数名称,ispy 是否批阅, pyname 批阅人 
from exam_answer
where activeid = " + int.Parse(Request.QueryString["activeid"]) + " order by score1+score2  desc   ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            // Creates the temp folder on first use so the Excel file has somewhere to go.
            if (!System.IO.Directory.Exists(Server.MapPath(@"../temp")))
            {
                System.IO.Directory.CreateDirectory(Server.MapPath(@"../temp"));
            }
            string guid = System.Guid.NewGuid().ToString() + ".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + guid);
            Response.Redirect("../temp/" + guid);
        }
        /// <summary>
        /// Returns whole minutes between two date strings, e.g. 09:00 to 09:45 gives "45". An empty
        /// end time gives "0".
        /// </summary>
        public string GetTimeSpan(string dt1, string dt2)
        {
            if (dt2 == "")
            {
                return "0";
            }
            else
                return (DateTime.Parse(dt2) - DateTime.Parse(dt1)).TotalMinutes.ToString("0");
        }
        /// <summary>
        /// Treats an empty score as zero before summing, e.g. "7.5" and "" give "8".
        /// </summary>
        public string GetScore(string score1, string score2)
        {
            if (score1 == "")
            {
                score1 = "0";
            }
            if (score2 == "")
            {
                score2 = "0";
            }
            return (float.Parse(score1) + float.Parse(score2)).ToString("0");
        }

        protected void ListView1_ItemDataBound(object sender, ListViewItemEventArgs e)
        {

        }
        /// <summary>
        /// Concatenating with "" turns null or DBNull into an empty string. An empty id returns the
        /// marker span; otherwise the date is formatted to the minute.
        /// </summary>
        public string GetExamDate(object id, object date)
        {
            if (string.IsNullOrEmpty(id + ""))
            {
                return "<span class=wk>未考</span>";
            }
            else
                return DateTime.Parse(date.ToString()).ToString("yyyy-MM-dd HH:mm");
        }
    }
}
