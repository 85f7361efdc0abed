/*
 * Shows the score for the exam_answer id stored in Session["myscore"]. ScoreHelper.SetScore
 * computes it, the value is written to score1, and the label shows it rounded to a whole number.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace exam.my
{
    public class auto_setscore : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Label lbl_score;

        protected void Page_Load(object sender, EventArgs e)
        {
            object id = Session["myscore"];
            if (id != null)
            {


                float score = ScoreHelper.SetScore(id);//计算并保存分数
                DBHelper.Instance.ExeNonquery("update exam_answer set score1=" + score.ToString() + " where id=@id", new SqlParameter[] { new SqlParameter("@id", id.ToString()) });

                this.lbl_score.Text = score.ToString("0");
            }
            // The key is cleared on every load, so a refresh finds no id, leaves score1 alone and
            // shows no score.
            Session["myscore"] = null;
        }

    }
}
