/*
 * Records a grader's marks for one answer row. It parses the id, the total score and two part
 * scores from the request, then derives a score name from their sum against the total. The row is
 * marked graded with the grader's name and date, and the score name is written back as the
 * response body.
 */
using System;
using System.Data.SqlClient;


namespace exam.Exam.ajax
{
    public partial class piyue : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or non-numeric value in id, totalscore, score1 or score2 makes Parse throw
            // before any update runs.
            int id = int.Parse(Request["id"]);
            int totalscore = int.Parse(Request["totalscore"]);
            float score1 =float.Parse( Request["score1"]);
            float score2 = float.Parse(Request["score2"]);
            // For example, score1 40.5 and score2 30 pass 70.5 together with totalscore to
            // GetScoreName.
            string scorename = ScoreHelper.GetScoreName(score1+score2, totalscore);

            SqlParameter[] ps ={new SqlParameter("@pyname",UserHelper.GetUserName ?? ""),
                                             new SqlParameter("@scorename",scorename ?? "")
                                          };

            DBHelper.Instance.ExeNonquery(" update exam_answer set  score1="+score1.ToString()+", score2="+score2.ToString()+", ispy=1,pydate=getdate(), pyname=@pyname, scorename=@scorename where id="+id.ToString(), ps);

            Response.Write(scorename);
        }
    }
}
