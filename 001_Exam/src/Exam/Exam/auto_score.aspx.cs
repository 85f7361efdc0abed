/*
 * Shows the objective score of one answer. Teachers look up any answer id. For other users the
 * lookup also matches their own user id, so only their own answers give a score.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.Exam
{
    public partial class Auto_Score : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (R.IsTeacher)
            {
                lbl_score.Text = DBHelper.Instance.ExeScalar(" select score1 from  exam_answer  where  id=" + int.Parse(Request.QueryString["id"]));
            }
            else
            {
                lbl_score.Text = DBHelper.Instance.ExeScalar(" select score1 from  exam_answer  where uid=" + UserHelper.GetUserId + " and id=" + int.Parse(Request.QueryString["id"]));
            }
        }
    }
}
