/*
 * Returns question list data for client-side paging. With t=count it writes a single number;
 * otherwise it writes a JSON array for one page of 10 rows from v_qust_lists, ordered by id
 * descending. Filters on type, grade, source and exact id come from request values. An optional
 * category id limits results to questions linked through math_question_cat to that category or to
 * any category whose path starts with its path.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace math.math
{
    public partial class main_data : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int pagesize = 10;
            string area = Server.UrlDecode(Request["area"] ?? "");
            string qtype = Server.UrlDecode(Request["qtype"] ?? "");
            string dept = Server.UrlDecode(Request["dept"] ?? "");
            string path = Server.UrlDecode(Request["path"] ?? "");
            string source = Server.UrlDecode(Request["source"] ?? "");
            string key = Server.UrlDecode(Request["key"] ?? "");
            // pageIndex is required and 1-based. Page 3 gives start 20 and end 30, which selects
            // row numbers 21 to 30.
            int pageIndex = int.Parse(Server.UrlDecode(Request["pageIndex"]));
            int start = (pageIndex - 1) * pagesize;
            int end = pageIndex * pagesize;
            string cmdText = "";
            string where = "";
            // Single quotes in text filters are doubled before the value goes into the SQL
            // literal.
            if (qtype != "")
            {
                where = where + " and typesname='" + qtype.Replace("'", "''") + "'";
            }
            if (dept != "")
            {
                where = where + " and grade='" + dept.Replace("'", "''") + "'";
            }
            if (source != "")
            {
                where = where + " and source='" + source.Replace("'", "''") + "'";
            }
            // key is parsed as an integer, so a non-numeric key throws.
            if (key != "")
            {
                where = where + " and  id=" + int.Parse(key) + "";
            }

            // Builds an IN list of category ids that always ends with -1, so it stays valid when
            // no category matches. For example, ids 5, 8 and 9 give "(5,8,9, -1) ".
            string cats = "(";
            if (path != "")
            {
                // Looks up the path string of the given category and returns every category whose
                // path begins with it, the category itself included.
                string sqlPath = @" 
                    declare @path nvarchar(100)
                    select @path = path from category where ID =" + int.Parse(path) + @"
                    select ID from category where path like @path+'%' ";

                DataSet d = DBHelper.Instance.ExeDataSet(sqlPath);
                foreach (DataRow dr in d.Tables[0].Rows)
                {
                    cats += dr["id"]?.ToString() + ",";

                }

            }
            cats += " -1) ";


            if (Request["t"] == "count")
            {

                // Without a category the rows are counted directly. With one, the join can repeat
                // a question once per matching category, so ids are counted distinct.
                if (path == "")
                {
                    cmdText = " select COUNT(*) from v_qust_lists where   1=1  ";
                    cmdText += where;
                }
                else
                {
                    cmdText = "   select  count ( distinct v_qust_lists.id ) from v_qust_lists left join math_question_cat on v_qust_lists.id=math_question_cat.mathid where    catid in " + cats + " ";
                    cmdText += where;
                }
                Response.Write(DBHelper.Instance.ExeScalar(cmdText));
            }
            else
            {


                if (path == "")
                {
                    // row_number is assigned over the filtered rows, and the outer query keeps the
                    // rows numbered start+1 to end.
                    cmdText = "  select  * from ( select   row_number() over(order by id desc) as Indexs,  * from v_qust_lists  where  1=1  ";
                    cmdText += where;
                    cmdText = cmdText + "   ) A  where Indexs>" + start + " and Indexs<=" + end + "";
                    cmdText += " order by id desc ";
                }
                else
                {
                    // DISTINCT removes the repeats caused by the category join before the rows are
                    // numbered. A question linked to two matching categories therefore takes one
                    // slot on the page.
                    cmdText = @"
 select * from (  
 select  row_number() over(order by id desc) as Indexs, A1.* from   (   
  select  distinct  v_qust_lists.* from   v_qust_lists left join math_question_cat    
 on v_qust_lists.id=math_question_cat.mathid where   catid in " + cats + where + " )  A1 )     A   where Indexs>" + start + " and Indexs<=" + end + " order by id desc "
;
                }
                DataSet t = DBHelper.Instance.ExeDataSet(cmdText);
                // Json.NET serializes the first table as an array of objects keyed by column name,
                // including the Indexs column.
                Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(t.Tables[0]));
            }
        }
    }
}
