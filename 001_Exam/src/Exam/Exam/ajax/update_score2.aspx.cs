/*
 * Stores a score2 value for one exam_answer row, both taken from the request; a missing or
 * non-numeric aid or score2 throws while parsing, before any update.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.exam.ajax
{
    public partial class update_score2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            int aid = int.Parse( Request["aid"]);
            float score2 = float.Parse(Request["score2"]);
            string SQL = " update exam_answer set score2=" +score2+" where id=" + aid;
            DBHelper.Instance.ExeNonquery(SQL);
           

        }
    }
}
