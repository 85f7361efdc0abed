/*
 * Manages the exam_users list: a grid of existing users with multi-select delete, and a fixed 8 by
 * 4 grid of text boxes for entering new users in bulk. The text-box table is rebuilt on every
 * request, so btn_add_Click can read the posted values back from the same cell positions. New rows
 * are inserted in one batched, parameterized command and the page then redirects to itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace exam.tech
{
    public partial class exam_users : System.Web.UI.Page
    {
        private string sql = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Dynamic controls must be recreated on every request, postbacks included, or their
            // posted text cannot be read back in btn_add_Click.
            GenerateTable(8, 4, Table1);
        }

        protected void lb_delete_Click(object sender, EventArgs e)
        {

            string ids = Request["hf_ids"];
            // Keeps only the comma-separated parts that parse as integers, e.g. "3, x,7" becomes
            // "3,7"; a null or all-invalid list becomes empty and nothing is deleted.
            ids = string.Join(",", (ids ?? "").Split(',').Select(x => x.Trim()).Where(x => { int n; return int.TryParse(x, out n); }));
            if (ids == "") return;
            sql = " delete from exam_users where id in (" + ids + ")";
            DBHelper.Instance.ExeNonquery(sql);
            GridView1.DataBind();
        }



        /// <summary>
        /// Adds numrows rows of numcells text boxes to tb, giving each box the CSS class txt plus
        /// its column index, so column 0 gets txt0.
        /// </summary>
        public void GenerateTable(int numrows, int numcells, HtmlTable tb)
        {
            //Declare Variables
            int count = 0;

            // CREATE ROWS BASED ON NUMBER PASSED IN
            for (int rows = 0; rows < numrows; rows++)
            {
                HtmlTableRow tr = new HtmlTableRow();
                count++;
                // CREATE CELLS BASED ON NUMBER PASSED IN
                for (int cells = 0; cells < numcells; cells++)
                {
                    HtmlTableCell td = new HtmlTableCell();
                    TextBox tb1 = new TextBox();
                    tb1.CssClass = "txt" + cells;
                    td.Controls.Add(tb1);
                    tr.Cells.Add(td);
                }
                tb.Rows.Add(tr);
            }


        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            //导入的数据登记注册
            string username = "", dept = "", staffcode = "", pwd = "";

            string insertsql = "";
            List<SqlParameter> paras = new List<SqlParameter>();

            for (int i = 1; i < Table1.Rows.Count; i++)
            {
                // Cell order is username, staffcode, dept, pwd; rows with an empty username are
                // skipped.
                username = ((TextBox)Table1.Rows[i].Cells[0].Controls[0]).Text;
                dept = ((TextBox)Table1.Rows[i].Cells[2].Controls[0]).Text;
                staffcode = ((TextBox)Table1.Rows[i].Cells[1].Controls[0]).Text;
                pwd = ((TextBox)Table1.Rows[i].Cells[3].Controls[0]).Text;


                if (username != "")
                {
                    // n is the parameter count before this row, so names stay unique: the first
                    // kept row uses suffix 0, the second 4, the third 8.
                    int n = paras.Count;
                    insertsql += "  insert into exam_users(username,pwd,dept,staffcode)values(@username" + n + ",@pwd" + n + ", @dept" + n + ", @staffcode" + n + ") ;  ";
                    paras.Add(new SqlParameter("@username" + n, username));
                    paras.Add(new SqlParameter("@pwd" + n, pwd));
                    paras.Add(new SqlParameter("@dept" + n, dept));
                    paras.Add(new SqlParameter("@staffcode" + n, staffcode));
                }

            }

            if (insertsql != "")
            {

                DBHelper.Instance.ExeNonquery(insertsql, paras.ToArray());

                Response.Redirect("exam_users.aspx");
            }

        }
        protected void SqlDataSource1_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {

        }
        protected void SqlDataSource1_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            // After the select, AffectedRows holds the number of rows returned, which is shown as
            // the total.
            lbl_total.Text = e.AffectedRows.ToString();
        }
    }
}
