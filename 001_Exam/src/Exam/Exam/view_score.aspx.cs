/*
 * Shows one person's submitted answers for an exam activity next to the reference answers.
 * Page_Init loads the activity by "activeid" and reads its questions in id order. For each
 * question it calls AddSingleLine, which appends table-row markup and a control to the content
 * panel. The person's details and answers come from ScoreHelper, using the "id" query value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Dotnet;

namespace exam.exam
{
    public partial class view_score : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 when the query has no activeid. AddSingleLine also reads it to select the
        /// options of each question.
        /// </summary>
        public int activeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Controls are built during Init, so they are in the tree before view state and posted
        /// data are loaded.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {

            if (Request.QueryString["activeid"] != null)
            {
                // int.Parse throws on a non-numeric value.
                activeid = int.Parse(Request.QueryString["activeid"]);
            }

            SqlDataReader reader = DBHelper.Instance.ExeDataReader(" select * from survery_defineactive where id=" + activeid);
            // Read is called before HasRows is checked. When the activity does not exist, the
            // reader is closed and the page shows only its static parts.
            reader.Read();
            if (!reader.HasRows)
            {
                reader.Close();
                return;
            }

            lbl_title.Text = reader["title"].ToString();
            Header.Title = reader["title"].ToString();
            DateTime start = DateTime.Parse(reader["begintime"].ToString());

            DateTime end = DateTime.Parse(reader["endtime"].ToString());

            reader.Close();

            string sql = "SELECT       distinct  id,  col,         types,      subject , points, answer FROM         survery_subjects         where activeid=" + activeid + " order by id asc ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            // This is the question number shown to the reader. It goes up for every type except
            // Label, so headings are not numbered: for rows Label, RadioButtonList, Label, TextBox
            // the numbers are 1 and 2.
            int idx = 0;

            for (int i = 0, j = ds.Tables[0].Rows.Count; i < j; i++)
            {
                DataRow dr = ds.Tables[0].Rows[i];

                string types = dr["types"].ToString();
                if (types !="Label")
                idx++;

                int isCol = int.Parse(dr["col"].ToString());
                string subjects = dr["subject"].ToString();
                string id = dr["id"].ToString();
                string ctrlid = "ctrl" + id;
                string points = dr["points"].ToString();

                string rightAnswer = dr["answer"].ToString();
                // Both lookups use the same query value on each pass. The first row of ds1 fills
                // the name, code and department labels, and ds2's table holds the answers that
                // AddSingleLine filters per question.
                DataSet ds1 = ScoreHelper.GetScore(Request.QueryString["id"]);
                DataSet ds2 = ScoreHelper.GetScore2(Request.QueryString["id"]);

                truename.Text = ds1.Tables[0].Rows[0]["truename"].ToString();
                staffcode.Text = ds1.Tables[0].Rows[0]["uid"].ToString();
                dept.Text = ds1.Tables[0].Rows[0]["dept"].ToString();
                AddSingleLine(id, types, subjects, ctrlid, isCol, points, rightAnswer, idx, ds2.Tables[0]);


            }


        }

        /// <summary>
        /// Renders one question as a four-column table row: heading text, then the options or an
        /// input box, then the stored answer and the reference answer. Types other than the handled
        /// ones add nothing.
        /// </summary>
        public void AddSingleLine(string id, string types, string subjects, string ctrlid, int col, string points, string rightAnswer, int idx, DataTable myAnswer)
        {

            DataView dv = new DataView(myAnswer);
            // Picks this question's answer from the answer table by matching qid.
            dv.RowFilter = "qid=" + id;

            string myanswser = "";
            // With no matching row, dv[0] throws and the answer is shown as empty.
            try
            {
                myanswser = dv[0]["qanswer"].ToString();
            }
            catch
            {
                myanswser = "";
            }
            switch (types)
            {
                case "Label":

                    content.Controls.Add(new Literal { Text = "  <tr > <td class='tdLabel qtype'   colSpan=4> " });
                    content.Controls.Add(new Label { ID = ctrlid, Text = subjects, CssClass = "votelabel" });
                    content.Controls.Add(new Literal { Text = "</td></tr> " });
                    break;
                case "RadioButtonList":
                    content.Controls.Add(new Literal { Text = "  <tr> <td class=tdLabel colSpan=4>" + idx + "." + subjects + " (" + points + "分) " });
                    RadioButtonList rblst = new RadioButtonList();
                    rblst.ID = ctrlid;
                    rblst.RepeatColumns = 1;
                    // The final value is col, the column count stored with the question.
                    rblst.RepeatColumns = col;
                    rblst.CssClass = "voteradiobuttonlist";
                    rblst.RepeatDirection = RepeatDirection.Vertical;


                    SqlCommand cmd = new SqlCommand();
                    SqlConnection conn = new SqlConnection(Helper.GetCon());


                    cmd.Connection = conn;
                    // Options come from survery_options for this activity and question. Each
                    // item's value is its letter, and its text joins letter and option, so "A" and
                    // "Yes" give "A、Yes". No item is selected, so the stored answer appears only
                    // as text below the list.
                    cmd.CommandText = "select  itemid,  id, item,alpha from  survery_options where activeid=" + activeid + " and id=" + id + "";
                    conn.Open();
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {

                        ListItem item = new ListItem();
                        item.Value = reader["alpha"].ToString();
                        item.Text = reader["alpha"] + "、" + reader["item"];
                        rblst.Items.Add(item);
                    }
                    conn.Close();

                    content.Controls.Add(rblst);
                    content.Controls.Add(new Literal { Text = " <br>  <span class=myAnswer>我的答案：" + myanswser + "</span>  <span class=rightAnswer>参考答案：" + rightAnswer + "</span>" });
                    content.Controls.Add(new Literal { Text = "   </td></tr> " });

                    break;
                case "CheckBoxList":
                    content.Controls.Add(new Literal { Text = "  <tr> <td class=tdLabel colSpan=4>" + idx + "." + subjects + " (" + points + "分) " });
                    CheckBoxList chklst = new CheckBoxList();
                    chklst.RepeatColumns = col;
                 
                    chklst.CssClass = "votecheckboxlist";
                    chklst.RepeatDirection = RepeatDirection.Vertical;
                    chklst.ID = ctrlid;
                    // Static mode renders the id exactly as ctrlid, e.g. "ctrl42", without
                    // container prefixes.
                    chklst.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    // cmd, conn and reader are the variables declared in the RadioButtonList
                    // section, since all sections of a switch share one scope.
                    cmd = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());


                    cmd.Connection = conn;
                    cmd.CommandText = "select  itemid,  id, item ,alpha from  survery_options where activeid=" + activeid + " and id=" + id + "";
                    conn.Open();
                     reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        
                        ListItem item = new ListItem();
                        item.Value = reader["alpha"].ToString();
                        item.Text = reader["alpha"] + "、" + reader["item"];
                        chklst.Items.Add(item);
                    }
                    conn.Close();

                    content.Controls.Add(chklst);
                    content.Controls.Add(new Literal { Text = " <br>  <span class=myAnswer>我的答案：" + myanswser + "</span>  <span class=rightAnswer>参考答案：" + rightAnswer + "</span>" });


                    content.Controls.Add(new Literal { Text = "</td></tr> " });

                    break;

                case "TextBox":
                case "MultiTextBox":

                    content.Controls.Add(new Literal { Text = "  <tr> <td class=tdLabel colSpan=4>" + idx + "." + subjects + " (" + points + "分)  <br> " });



                    TextBox tb = new TextBox();
                    tb.ID = ctrlid;
                    // MultiTextBox gets a multi-line box with its own style, and TextBox gets a
                    // single line. The box is left empty, and the answer is shown below it.
                    if (types == "MultiTextBox")
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.CssClass = "votemultitextboxL";
                    }
                    else
                    {
                        tb.CssClass = "votetextboxL";
                    }
                    content.Controls.Add(tb);
                    content.Controls.Add(new Literal { Text = " <br>  <span class=myAnswer>我的答案：" + HttpUtility.HtmlEncode(myanswser) + "</span>  <span class=rightAnswer>参考答案：" + rightAnswer + "</span>" });
                    content.Controls.Add(new Literal { Text = "</td></tr> " });

                    break;
                // Unknown types render nothing but were still counted in idx by the caller.
                default:
                    break;
            }


        }

    }
}
