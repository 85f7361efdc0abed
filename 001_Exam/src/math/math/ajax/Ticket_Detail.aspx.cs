/*
 * Returns the math_question_lists rows whose ids are listed in the ids request value, as a JSON
 * array of row objects.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace math.math.ajax
{
    public class Ticket_Detail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string ids=Request["ids"];
            // ids goes into the IN clause as text, so it must include its own parentheses, such as
            // "(3,5,8)". A missing value, or one with any character besides digits, whitespace,
            // commas, parentheses and single quotes, gets "[]".
            if (!Regex.IsMatch(ids ?? "", @"^[\d\s,()']+$"))
            {
                Response.Write("[]");
                return;
            }
            string sql = @"SELECT [id]
      ,[typesname]
      ,[col]
      ,[score]
      ,[year]
      ,[source]
      ,[hard]
      ,[province]
      ,[grade]
      ,[question]
      ,[opta]
      ,[optb]
      ,[optc]
      ,[optd]
      ,[opte]
      ,[optf] 
     from  math_question_lists  where id in "+ids;
              System.Data.DataSet ds= DBHelper.Instance.ExeDataSet(sql);
              // Json.NET writes a DataTable as an array with one object per row, keyed by column
              // name.
              string json = JsonConvert.SerializeObject(ds.Tables[0]);//将数据转换为json格式
              Response.Write(json);
        }
    }
}
