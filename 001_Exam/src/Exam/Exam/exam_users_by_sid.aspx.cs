/*
 * Manages the participants of one paper. t=del deletes the row for a uid and sid pair and ends the
 * response. Otherwise the data source's Selected event puts the number of returned rows into the
 * count label.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace exam.exam
{
    public partial class exam_users_by_sid : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "del")
            {
                string sql = "delete from exam_paper_users where uid=@uid and sid=@sid";
                string uid = Request["uid"];
                string sid = Request["sid"];
                SqlParameter[] ps = new SqlParameter[]{
                    new SqlParameter("@sid",sid),
                    new SqlParameter("@uid",uid)
                };
                DBHelper.Instance.ExeNonquery(sql, ps);
                Response.End();
            }
        }
        /// <summary>
        /// AffectedRows is the row count the data source reports after its select.
        /// </summary>
        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            lbl_count.Text = e.AffectedRows.ToString();
        }
    }
}
