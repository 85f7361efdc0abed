/*
 * Edit page for one column of a paper_subjects row. The query string gives the row id, the column
 * name t and a simple flag that shows either the single or the multi placeholder. On first load it
 * reads that row and keeps the named column's text in the public field v; a missing or non-numeric
 * id makes int.Parse throw.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data.SqlClient;
using System.Data;

namespace exam.tech
{
    public partial class Update : System.Web.UI.Page
    {
        public int id = 0;
        public string v = "";
        public string t = "";
        public string simple = "0";
        protected void Page_Load(object sender, EventArgs e)
        {

            id = int.Parse(Request.QueryString["id"]);
            t = Request.QueryString["t"];
            if (Request.QueryString["simple"] == "1")
            {
                simple = "1";

                ph_mul.Visible = false;
                ph_simple.Visible = true;

            }
            else
            {
                simple = "0";


                ph_mul.Visible = true;
                ph_simple.Visible = false;

            }




            if (!this.Page.IsPostBack)
            {



                string SQL = " select * from paper_subjects where ID=" + id;

                DataSet ds = DBHelper.Instance.ExeDataSet(SQL);


                DataRow dr = ds.Tables[0].Rows[0];

                v = dr[t].ToString();



            }








        }
    }
}
