/*
 * Fills the question-list filter controls on first load only. Question types and sources come from
 * text files under app_data, one item per line. Departments come from users_dept. Two labels show
 * a user count and a question count read through the cache. Postbacks skip all of this.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;

namespace exam.Exam
{
    public partial class Ques_Lists : System.Web.UI.Page
    {
        public string path = "";
        public string treeid = "0";
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;

            if (!Page.IsPostBack)
            {
                string file_source = "cz";

                // The $$ placeholder picks the file. "qtype" gives ~/app_data/qtype.txt, and with
                // file_source "cz" the sources come from ~/app_data/source_cz.txt. This local path
                // hides the public field of the same name.
                string path = "~/app_data/$$.txt";

                string sfile = path.Replace("$$", "qtype");
                string[] lines = System.IO.File.ReadAllLines(Server.MapPath(sfile));

                // The leading item has an empty value and stands for no selection. ddl_dept gets a
                // blank item for the same purpose.
                ddl_qtype.Items.Add(new ListItem("请选择题型", ""));
                foreach (string line in lines)
                {
                    ddl_qtype.Items.Add(line);
                }


                DataSet ds = DBHelper.Instance.ExeDataSet("select catname from users_dept");
                ddl_dept.Items.Add("");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ddl_dept.Items.Add(dr["catname"].ToString());

                }



                sfile = path.Replace("$$", "source_" + file_source);
                lines = System.IO.File.ReadAllLines(Server.MapPath(sfile));

                ddl_source.Items.Add(new ListItem("请选择来源", ""));
                foreach (string line in lines)
                {
                    ddl_source.Items.Add(line);
                }


                string sql = @"select count(*) from users_users;
select COUNT(*)  from math_question_lists  ";
                // The result is cached under the key "stat". The two SELECTs return two tables:
                // Tables[0] holds the user count and Tables[1] the question count.
                DataSet ds2 = Helper.GetCache("stat", sql) as DataSet;
                lbl_user_count.Text = ds2.Tables[0].Rows[0][0].ToString();
                lbl_cz_count.Text = ds2.Tables[1].Rows[0][0].ToString();

            }



        }
    }
}
