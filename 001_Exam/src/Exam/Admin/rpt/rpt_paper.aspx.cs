/*
 * Returns JSON for report charts. With t=scorename it counts answers per score name for the paper
 * given by sid; any other t value writes nothing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace exam.Admin.rpt
{
    public partial class rpt_paper : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string sql = "";
            string t = Request["t"];
            string sid = Request["sid"];
            DataSet ds = new DataSet();
            switch (t)
            {
                case "scorename": sql = @" select scorename as name , COUNT(*) value from exam_answer where activeid=@sid
group by scorename  "; break;
                default:
                    return;
            }
            // sid goes in as a parameter, and JsonHelper turns the first result table into JSON.
            ds = DBHelper.Instance.ExeDataSet(sql, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@sid", sid) });
            Response.Write(JsonHelper.DateTableToJson(ds.Tables[0]));
        }
    }
}
