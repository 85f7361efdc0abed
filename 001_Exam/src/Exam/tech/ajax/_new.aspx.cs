/*
 * Inserts one question into paper_subjects from request values and writes its new identity as the
 * response body. With no t value, the column count comes from the request's col; any t value fixes
 * col at "1". Both paths URL-decode the text fields, send every value as a SQL parameter, and
 * write the latest course name to a file under app_data, serialized across requests by a static
 * lock.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DNHelper;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI;
using System.Web.Security;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Mail;

namespace exam.tech.ajax
{
    public partial class _new : System.Web.UI.Page
    {
        /// <summary>
        /// Static, so one lock object is shared by all requests in the application domain, and only
        /// one thread writes the course-name file at a time.
        /// </summary>
        private static readonly object courseFileLock = new object();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == null)
            {
                AddSingle();
            }
            else
            {
                AddBlank();
            }
        }

        public void AddBlank()
        {
            // These values pass through UrlDecode again after ASP.NET's own decoding, so a client
            // must encode the fields twice for a literal + or % to survive.
            string types = Server.UrlDecode(Request["types"]);
            string typesname = Server.UrlDecode(Request["typesname"]);
            string subjcet = Server.UrlDecode(Request["subject"]);
            string answer = Server.UrlDecode(Request["answer"]);
            string analyse = Server.UrlDecode(Request["analyse"]);
            string coursename = Server.UrlDecode(Request["coursename"]);

            // Blank-type questions are stored with one column.
            string col = "1";

            // points and source are taken as received, without the extra UrlDecode.
            string points = Request["points"];
            string source = Request["source"];
            SqlParameter[] param =  {
            new SqlParameter("@types",types),
            new SqlParameter("@typesname",typesname),
            new SqlParameter("@subject",subjcet),
            new SqlParameter("@answer",answer),
            new SqlParameter("@analyse",analyse),
            new SqlParameter("@coursename",coursename),
            new SqlParameter("@col",col),
            new SqlParameter("@points",points),
            new SqlParameter("@source",source)    
            };
            // The file holds only the most recently written course name, replaced on each insert.
            lock (courseFileLock)
            {
                File.WriteAllText(Server.MapPath("~/app_data/mylove.txt"), coursename);
            }

            string sql = @"insert into paper_subjects 
(  types,typesname, subject,answer,analyse,coursename,col,points,source) 
values ( @types,@typesname, @subject,@answer,@analyse,@coursename,@col,@points,@source);
select SCOPE_IDENTITY() ";
            // SCOPE_IDENTITY yields the id generated by this insert, and ExeScalar's result is
            // written as the entire response, e.g. 57.
            Response.Write(DBHelper.Instance.ExeScalar(sql, param));
        }

        /// <summary>
        /// Same insert as AddBlank, except that col comes from the request.
        /// </summary>
        public void AddSingle()
        {
            string types = Server.UrlDecode(Request["types"]);
            string typesname = Server.UrlDecode(Request["typesname"]);
            string subjcet = Server.UrlDecode(Request["subject"]);
            string answer = Server.UrlDecode(Request["answer"]);
            string analyse = Server.UrlDecode(Request["analyse"]);
            string coursename = Server.UrlDecode(Request["coursename"]);

            string col =Server.UrlDecode(Request["col"]);

            string points = Request["points"];
            string source = Request["source"];
            SqlParameter[] param =  {
            new SqlParameter("@types",types),
            new SqlParameter("@typesname",typesname),
            new SqlParameter("@subject",subjcet),
            new SqlParameter("@answer",answer),
            new SqlParameter("@analyse",analyse),
            new SqlParameter("@coursename",coursename),
            new SqlParameter("@col",col),
            new SqlParameter("@points",points),
            new SqlParameter("@source",source)    
            };
            lock (courseFileLock)
            {
                File.WriteAllText(Server.MapPath("~/app_data/mylove.txt"), coursename);
            }

            string sql = @"insert into paper_subjects 
(  types,typesname, subject,answer,analyse,coursename,col,points,source) 
values ( @types,@typesname, @subject,@answer,@analyse,@coursename,@col,@points,@source);
select SCOPE_IDENTITY() ";
            Response.Write(DBHelper.Instance.ExeScalar(sql, param));
        }
    }
}
