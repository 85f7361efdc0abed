/*
 * Saves a bank question's options. opts is a URL-decoded JSON array of strings, and each non-empty
 * string goes into paper_options for the given subject id, with letters assigned in order. When t
 * is edit, the old options are deleted first, so the new list replaces them.
 */
using System;
using System.Web.UI.HtmlControls;
using DNHelper;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Web.Mail;
using System.Data.OleDb;

using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XWPF.UserModel;
using NPOI.OpenXmlFormats.Dml.WordProcessing; 



namespace exam.tech.ajax
{
    public partial class newopt : System.Web.UI.Page
    {


        protected void Page_Load(object sender, EventArgs e)
        {

            string subjectid = Request["id"];
            
            string opts = Server.UrlDecode(Request["opts"]);

            if (Request["t"] == "edit")
            {
                DBHelper.Instance.ExeNonquery("delete from paper_options where subjectid=" + int.Parse(subjectid));
            }

            JArray ja = JsonConvert.DeserializeObject(opts) as JArray;

            // If opts is not a JSON array, ja is null and this call throws before any insert.
            List<string> iemlist = ja.ToObject<List<string>>();

            string[] theAlpha =  {"A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"};

            int alphaindex = 0;

            SqlConnection cnMy = new SqlConnection(Helper.GetCon());
            SqlCommand cmdMy = new SqlCommand();
             

            cmdMy.Connection = cnMy;
            cnMy.Open(); 
            try
            {
            foreach (string x in iemlist)
            {
                // Empty strings are skipped without using a letter, so ["x","","y"] stores x as A
                // and y as B.
                if (x != "")
                {
                    // A 27th non-empty item indexes past the letter array and throws, after the
                    // earlier inserts have already run.
                    SqlParameter[] param =  {
            new SqlParameter("@item",x),
            new SqlParameter("@subjectid",subjectid),
            new SqlParameter("@alpha",theAlpha[alphaindex])
            };
                    cmdMy.Parameters.Clear();
                    cmdMy.CommandText = @"  INSERT INTO paper_options(item,subjectid,alpha) values (@item,@subjectid,@alpha) ";
                    cmdMy.Parameters.AddRange(param);
                    cmdMy.ExecuteNonQuery();
                    alphaindex++;
                }
            }

            }
            finally
            {
                cnMy.Close();
            }
        }
    }
}
