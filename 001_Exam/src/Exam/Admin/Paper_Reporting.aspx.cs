/*
 * Builds a report for one exam paper, chosen by the activeid query value. It shows the paper
 * title, a count of answers per score name, and the three highest combined scores. GetScoreByName
 * lets the markup read counts out of the grouped results that Page_Load stores in source.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace exam.Admin
{
    public partial class Paper_Reporting : System.Web.UI.Page
    {
        public int sid = 0;
        /// <summary>
        /// Holds the per-score-name counts; GetScoreByName reads its first table.
        /// </summary>
        public DataSet source = new DataSet();
        protected void Page_Load(object sender, EventArgs e)
        {
            sid = int.Parse(Request.QueryString["activeid"]);
            lbl_papername.Text = DBHelper.Instance.ExeScalar("select title from exam_paper where id=" + sid);

            source = DBHelper.Instance.ExeDataSet(" select scorename as name , COUNT(*) value from exam_answer where activeid=" + sid + "  group by scorename  ");

            // The ranking uses score1 plus score2, highest first.
            rpt_top.DataSource = DBHelper.Instance.ExeDataSet("select  top 3 displayname, dept,score1+score2 as score from exam_answer where  activeid=" + sid + " order by score1+score2 desc  ");
            rpt_top.DataBind();
        }
        /// <summary>
        /// Filters the grouped counts to the row named scorename. A score name that no answer has
        /// returns "0".
        /// </summary>
        public string GetScoreByName(string scorename)
        {
            DataView dv = new DataView(source.Tables[0]);
            dv.RowFilter = "name='" + scorename + "'";
            if (dv.Count > 0)
            {
                return dv[0]["value"].ToString();
            }
            else
            {
                return "0";
            }
        }
    }
}
