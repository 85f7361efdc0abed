/*
 * Saves new text into one column of a paper_subjects row, with the column name, id and content
 * taken from URL-decoded request values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace exam.tech.ajax
{
    public partial class update : System.Web.UI.Page
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            string t = Server.UrlDecode(Request["t"]);
            string id=Server.UrlDecode(Request["id"]);
            string newcnt = Server.UrlDecode(Request["newcnt"]);
            // Names longer than 20 characters are cut to 19, then bracket-quoted with each ]
            // doubled, e.g. a]b becomes [a]]b].
            if (t.Length > 20) 
                t = t.Substring(0, 19);
            t = "[" + t.Replace("]", "]]") + "]";
            SqlParameter[] paras = { new SqlParameter("@cnt",newcnt),
                                    new SqlParameter("@id",id)};
            DBHelper.Instance.ExeNonquery(" update paper_subjects set " + t + "=@cnt where id=@id", paras);


        }


    }
}
