/*
 * Lists the exams waiting for the current user. Each row can show how many answers the user has
 * already submitted for that exam.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace exam.exam
{
    public partial class Waiting : System.Web.UI.Page
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            lv_lists.DataSource = ExamHelper.GetWaitingExam(uid);
            lv_lists.DataBind();
        }
        /// <summary>
        /// Relies on uid set in Page_Load; sid must parse as an int.
        /// </summary>
        public string GetCount(string sid)
        {
            string sql = "select COUNT(*) from exam_answer where uid=" + uid + " and activeid=" + int.Parse(sid);
            return DBHelper.Instance.ExeScalar(sql) ?? "";
        }
    }
}
