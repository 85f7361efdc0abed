/*
 * Backs a teacher's list of answered papers. For teachers, t=del deletes one answer row by id and
 * ends the response. Two helpers format each row's duration and total score.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace exam.Admin
{
    public partial class Py_Paper : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Non-teachers still get the page, but the delete branch never runs for them.
            if (!R.IsTeacher)
                return;
            if (Request["t"] == "del")
            {
                SqlParameter[] ps = new SqlParameter[]{
                    new SqlParameter("@id",Request["id"])
                };
                DBHelper.Instance.ExeNonquery(" delete from exam_answer where id=@id", ps);
                Response.End();
            }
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
        /// Treats an empty score as zero before summing, e.g. "7.5" and "2.25" give 9.75, shown as
        /// "10".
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
    }
}
