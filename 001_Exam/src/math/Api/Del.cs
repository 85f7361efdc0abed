/*
 * Handles question-bank and course-link actions chosen by the request value t. del removes a
 * question and its options; copy duplicates a question and its options; addtocourse links a paper
 * to a course in course_paper; remove deletes that link. Any other t does nothing.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DNHelper;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.Security;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Mail;

namespace math.Api
{
    public partial class Del : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "del")
            {
                int id = int.Parse(Request["id"]);
                DBHelper.Instance.ExeNonquery(" delete from paper_subjects where id=" + id + "; delete from paper_options where subjectid=" + id);

            }

            if (Request["t"] == "copy")
            {
                int id = int.Parse(Request["id"]);
                string sql = @"
 
  insert into paper_subjects (subject,types,typesname,col,issingleRow,answer,coursename,analyse)
  select subject,types,typesname,col,issingleRow,answer,coursename,analyse from paper_subjects where id=" + id + @"
   select SCOPE_IDENTITY()
";
                // The copied row omits points and source. SCOPE_IDENTITY gives its new id, which
                // the option copy uses as subjectid; copying question 8 into new id 31 re-inserts
                // each option of 8 with subjectid 31.
                object newid = DBHelper.Instance.ExeScalar(sql);
                sql = " insert into paper_options (item,subjectid,alpha) select item, " + newid + " , alpha from  paper_options where subjectid=" + id;
                DBHelper.Instance.ExeNonquery(sql);
            }

            if (Request["t"] == "addtocourse")
            {
                SqlParameter[] param = { new SqlParameter("@cid", Request["cid"]), new SqlParameter("@pid", Request["pid"]) };
                DBHelper.Instance.ExeScalar(" insert into  course_paper (cid,pid) values (@cid,@pid);", param);
            }

            if (Request["t"] == "remove")
            {
                SqlParameter[] param = { new SqlParameter("@pid", Request["id"]), new SqlParameter("@cid", Request["cid"]) };
                DBHelper.Instance.ExeScalar("  delete from course_paper where pid=@pid and cid=@cid", param);
            }




        }
    }
}
