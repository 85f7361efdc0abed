/*
 * Backs a question picker for a paper. t=add appends a question to the paper given by activeid,
 * with order 0 and points copied from the question's score, then ends the response. Otherwise it
 * keeps activeid for the markup. On the first load it also fills the type and source drop-downs
 * from app_data text files, one item per line.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
namespace exam.tech
{
    public partial class Pop_question : System.Web.UI.Page
    {
        public string activeid = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "add")
            {
                // This local hides the activeid field; add requests end before the field is ever
                // set.
                string activeid = Request["activeid"];
                string id = Request["id"];
                // @points is read and used in the same batch; if no question has that id, it stays
                // null and points is inserted as null.
                string sql = @" declare @points int select @points=score from math_question_lists where id=@id  insert into exam_paper_tid(sid,tid,orderid,points) values (@activeid,@id,0,@points); ";
                SqlParameter[] ps = new SqlParameter[]{
                    new SqlParameter("@id",id),
                    new SqlParameter("@activeid",activeid)
                };
                DBHelper.Instance.ExeNonquery(sql, ps);
                Response.End();
            }
            activeid = Request.QueryString["activeid"];
            if (!Page.IsPostBack)
            {
                // The $$ placeholder is replaced by a file name, e.g. qtype gives
                // ~/app_data/qtype.txt and source_cz gives the file that Exam_Setting edits.
                string template = "~/app_data/$$.txt";
                string path = template.Replace("$$", "qtype");
                string[] levels = File.ReadAllLines(Server.MapPath(path));
                foreach (string line in levels)
                {
                    ddl_qtype.Items.Add(line);
                }

                string area = "cz";
                path = template.Replace("$$", "source_" + area);
                string[] source = File.ReadAllLines(Server.MapPath(path));
                foreach (string line in source)
                {
                    ddl_source.Items.Add(line);
                }
            }
        }

        protected void ddl_cat_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
