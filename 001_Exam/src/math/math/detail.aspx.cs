/*
 * Shows one question by id. On the first load it reads the row from math_question_lists, raises
 * its click count in the same batch, and fills the labels and option literals through
 * MathHelper.FormatQ. Postbacks only parse the id again. col stays "0" unless the question is a
 * choice type.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web.Script.Serialization;
using System.Data.SqlClient;

namespace math.math
{
public partial class detail : System.Web.UI.Page
{
    public int id = 0;
    public string col = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Parsed on every request. A missing or non-numeric id throws.
        id = int.Parse(Request.QueryString["id"]);

        if (!this.Page.IsPostBack)
        {
            // Both statements run in one batch. The select comes first, so the first table holds
            // the row with the click count as it was before this view.
            string SQL = "select * from math_question_lists where id=" + id + "; update math_question_lists set click=click+1 where id=" + id ;
            DataSet ds = DBHelper.Instance.ExeDataSet(SQL);

            // Rows[0] throws when no question has this id. The update in the batch has already run
            // by then and affected no rows.
            DataRow d = ds.Tables[0].Rows[0];
            lbl_content.Text = MathHelper.FormatQ(d["question"]);



            lbl_answer.Text = MathHelper.FormatQ(d["answer"]);
            lbl_analyse.Text = MathHelper.FormatQ(d["analyse"]);

            // The page title and meta description come straight from the row's papername and raw
            // question text.
            this.Page.Title = d["papername"].ToString() + "-Numora数苑- 中考、高考、考验数学题库";
            this.Page.MetaDescription = d["question"].ToString();

            lbl_papername.Text = d["papername"].ToString();
            lbl_typesname.Text = d["typesname"].ToString();
            lbl_videopath.Text = d["videopath"].ToString();

            // The options area is shown only for 单选题 (single choice) and 多选题 (multiple choice),
            // and only those types read col from the row.
            if (d["typesname"].ToString() == "单选题" || d["typesname"].ToString() == "多选题")
            {
                col = d["col"].ToString();
                ph_opts.Visible = true;
            }

            // Each of the up to six options, A to F, is filled only when its column is non-empty.
            // DBNull turns into an empty string through ToString, so it is skipped as well.
            if (d["opta"].ToString() != "")
            {
                opta.Text = "A. " + MathHelper.FormatQ(d["opta"]);
            }
            if (d["optb"].ToString() != "")
            {
                optb.Text = "B. " + MathHelper.FormatQ(d["optb"]);
            }
            if (d["optc"].ToString() != "")
            {
                optc.Text = "C. " + MathHelper.FormatQ(d["optc"]);
            }
            if (d["optd"].ToString() != "")
            {
                optd.Text = "D. " + MathHelper.FormatQ(d["optd"]);
            }
            if (d["opte"].ToString() != "")
            {
                opte.Text = "E. " + MathHelper.FormatQ(d["opte"]);
            }
            if (d["optf"].ToString() != "")
            {
                optf.Text = "F. " + MathHelper.FormatQ(d["optf"]);
            }
           

        }
    }


}
}
