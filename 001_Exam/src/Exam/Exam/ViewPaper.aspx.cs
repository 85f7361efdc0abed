/*
 * Shows the current user's result for one paper. It reads the answer's combined score, paper name
 * and date for the id query value, matched also on the user's id. It also reads the paper's
 * maximum score, summed from the scores of its questions for activeid. Both queries run in one
 * batch, which returns two tables.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
namespace exam.exam
{
    public partial class ViewPaper : System.Web.UI.Page
    {
        public int activeid = 0;
        public int id = 0;
        public string apppath = AppHelper.GetAppPath();
        protected void Page_Load(object sender, EventArgs e)
        {
            activeid = int.Parse(Request.QueryString["activeid"]);
            id = int.Parse(Request.QueryString["id"]);
            string sql = "";
            sql += " select score1+score2, papername,adddate  from exam_answer where id=" + id + " and uid=" + UserHelper.GetUserId + "; ";
            sql += "select  sum(score) from exam_paper_tid  inner join math_question_lists  on exam_paper_tid.tid=math_question_lists.id where exam_paper_tid.sid=" + activeid + " ; ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            // If the answer id belongs to another user, the first table is empty and Rows[0]
            // throws.
            lbl_myscore.Text = ds.Tables[0].Rows[0][0].ToString();
            lbl_papername.Text = ds.Tables[0].Rows[0][1].ToString();
            lbl_adddate.Text = DtHelper.GetDayTime(ds.Tables[0].Rows[0][2].ToString());
            lbl_totalscore.Text = ds.Tables[1].Rows[0][0].ToString();
        }
    }
}
