/*
 * Lists the exams the current user has taken, binding ExamHelper.GetExamed results on the first
 * load only; postbacks do not rebind.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace exam.exam
{
    public partial class Examed : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }
        public void Bind()
        {
            DataSet ds = ExamHelper.GetExamed(UserHelper.GetUserId);
            ListView1.DataSource = ds;
            ListView1.DataBind();
        }
    }
}
