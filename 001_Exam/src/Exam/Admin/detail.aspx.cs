/*
 * Shows one question from exam_question_lists, chosen by the id query value: its content, answer,
 * analysis and any options labelled A to F. The from=m value shows the mobile placeholder instead
 * of the PC one. For the three choice-style type names, it exposes the question's col value and
 * shows the options area.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace exam.Admin
{
    public partial class detail : System.Web.UI.Page
    {
        public string apppath = AppHelper.GetAppPath();
        public int id = 0;
        /// <summary>
        /// Stays "0" unless the question has one of the three listed type names; the markup reads
        /// it.
        /// </summary>
        public string col = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            id = int.Parse(Request.QueryString["id"]);
            // This switch runs on every request, postbacks included, so the layout always follows
            // the from value.
            if (Request["from"] == "m")
            {
                ph_mobile.Visible = true;
                ph_pc.Visible = false;
            }
            else
            {
                ph_mobile.Visible = false;
                ph_pc.Visible = true;
            }
            if (!Page.IsPostBack)
            {
                string sql = "select * from exam_question_lists where id=" + id;
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);

                // Rows[0] throws when no question has this id.
                DataRow dr = ds.Tables[0].Rows[0];
                
                lbl_content.Text = dr["question"].ToString();
                lbl_answer.Text = dr["answer"].ToString();
                lbl_analyse.Text = dr["analyse"].ToString();
                if (dr["typesname"].ToString() == "单选题" || dr["typesname"].ToString() == "多选题" || dr["typesname"].ToString()=="判断题")
                {
                    col = dr["col"].ToString();
                    ph_opts.Visible = true;
                }
                // Empty options leave their literals unset, so a question with only A and B shows
                // two lines.
                if (dr["opta"].ToString() != "")
                {
                    opta.Text = "A. " + dr["opta"].ToString();
                }
                if (dr["optb"].ToString() != "")
                {
                    optb.Text = "B. " + dr["optb"].ToString();
                }
                if (dr["optc"].ToString() != "")
                {
                    optc.Text = "C. " + dr["optc"].ToString();
                }
                if (dr["optd"].ToString() != "")
                {
                    optd.Text = "D. " + dr["optd"].ToString();
                }
                if (dr["opte"].ToString() != "")
                {
                    opte.Text = "E. " + dr["opte"].ToString();
                }
                if (dr["optf"].ToString() != "")
                {
                    optf.Text = "F. " + dr["optf"].ToString();
                }

            }

        }
    }
}
