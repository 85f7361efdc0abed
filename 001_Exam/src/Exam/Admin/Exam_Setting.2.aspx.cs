/*
 * Exam settings page for teachers only. A request with t=setting stores value "0" or "1" as the
 * multi_sub_answer_type web.config entry; other first loads expose the current entry through the
 * public field s. The clear button truncates each table named in the lbl_db label, separated by
 * ';', and then adds a default course category. The backup button writes a full SQL Server backup
 * into a dbback folder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.admin
{
    public class Exam_Setting : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_db;
        protected System.Web.UI.WebControls.Button btn_clear;
        protected System.Web.UI.WebControls.Button btn_backup;

        /// <summary>
        /// Read by the page markup. It stays "0" on the t=setting path and on postbacks.
        /// </summary>
        public string s = "0";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!R.IsTeacher)
            {
                // Response.Redirect with only a URL ends the response, so non-teachers never reach
                // the code below.
                Response.Redirect("~/Worklog/login.aspx");
            }
            if (!Page.IsPostBack)
            {
                if (Request["t"] == "setting")
                {
                    string value = Request["value"];

                    // Any other value, or none, is ignored and the entry is left as it was.
                    if (value == "0" || value == "1")
                        Helper.UpdateWebconfig("multi_sub_answer_type", value);

                }
                else
                {
                    s = Helper.GetWebconfig("multi_sub_answer_type").ToString();
                }


   
            }

        }

       

        protected void btn_clear_Click(object sender, EventArgs e)
        {
            // Empty entries from leading, trailing or doubled ';' are skipped below. For example,
            // "a;b;" gives a, b and "".
            string[] tables = lbl_db.Text.Split(';');

            foreach (string table in tables)
            {
                if (table != "")
                {
                    DBHelper.Instance.ExeNonquery(" truncate table  " + table);
                }
            }

            // Runs after the loop, so if course_lists was among the cleared tables it ends up with
            // only this default category.
            DBHelper.Instance.ExeNonquery(" insert into course_lists (coursename) values ('默认分类') ");
            Helper.Result(this, "操作成功");
        }

        protected void btn_backup_Click(object sender, EventArgs e)
        {
            if (!System.IO.Directory.Exists(Server.MapPath("../dbback")))
            {
                System.IO.Directory.CreateDirectory(Server.MapPath("../dbback"));

            }
            // A timestamp down to the second gives each click its own file; two clicks within one
            // second target the same name.
            string file_bak_path = "../dbback/" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";

            System.Data.SqlClient.SqlConnection myCon = new System.Data.SqlClient.SqlConnection(Helper.GetCon());

            // Reads the database name from the connection string; this connection is never opened.
            string db_name = myCon.Database;

            string sql = " use " + db_name + "; backup database " + db_name + " to disk='" + Server.MapPath(file_bak_path) + "'";

            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功,请到服务器dbback文件夹下查看bak文件");

        }

        protected void rbl_score_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
