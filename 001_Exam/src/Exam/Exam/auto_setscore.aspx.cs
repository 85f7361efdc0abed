/*
 * Scores a submitted answer once. It takes the answer id stored in the myscore session entry and
 * gets a score from ScoreHelper.SetScore. It saves that score as score1 of the matching
 * exam_answer row and shows it rounded to a whole number.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace exam.exam
{
    public class auto_setscore : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbl_score;

        protected void Page_Load(object sender, EventArgs e)
        {
            object id = Session["myscore"];
            //针对主观题进行打分
            if (id != null)
            {
                float score = ScoreHelper.SetScore(id);

                DBHelper.Instance.ExeNonquery("update exam_answer set score1=" + score + " where id=" + id);
                lbl_score.Text = score.ToString("0");
            }

            // Cleared on every request, so a refresh after scoring neither rescores nor shows the
            // score again.
            Session["myscore"] = null;
        }
    }



}
