/*
 * Starts an attempt at an activity for the current staff member. Page_Load reads the activity's
 * attempt limit and duration from survery_defineactive and turns the duration into an end
 * timestamp in during. It then either stops the attempt or inserts a survery_answer row, keeping
 * the row's new identity in both newid and the hf_newid hidden field.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DNHelper;

namespace exam.m
{
    public partial class Paper : System.Web.UI.Page
    {
        public string activeid = "0";
        public string username = "";
        public string staffcode = "";
        public string dept = "";
        public string mobile = "";
        public string uid = "0";
        public string newid = "0";
        public string during = "";

       

        protected void Page_Load(object sender, EventArgs e)
        {

            // Parsing and re-stringifying keeps only a valid integer, and a bad activeid throws
            // here.
            activeid = int.Parse(Request.QueryString["activeid"]).ToString();

            uid = ProfileHelper.GetStaffId;

            DataRow dr = DBHelper.Instance.ExeDataSet("select times,during from survery_defineactive where id="+activeid).Tables[0].Rows[0];
            int times = int.Parse(dr["times"].ToString());

            DateTime a = DateTime.Now;
            a = a.AddMinutes(int.Parse(dr["during"].ToString()));
            during = a.ToString("yyyy-MM-dd HH:mm:ss");

            // A times of zero or less means unlimited, so a row is inserted without counting.
            // Example: with times 2 and two earlier rows, cur is 2, 2 >= 2 holds, and
            // Helper.Result is called with default.aspx instead of inserting.
            if (times > 0)
            {

                int cur = int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from survery_answer where uid=" + uid + " and activeid=" + activeid).ToString());
                if (cur >= times )
                {
                    Helper.Result(this, "您已经考过此试卷", "default.aspx");
                    return;
                }
                else
                {
                    hf_newid.Value = newid = DBHelper.Instance.ExeScalar(" insert into survery_answer (activeid, uid) values (" + activeid + ", " + uid + " ); select SCOPE_IDENTITY() ").ToString();
                }
            }
            else
            {
                hf_newid.Value =newid= DBHelper.Instance.ExeScalar(" insert into survery_answer (activeid, uid) values (" + activeid + "," + uid + " ); select SCOPE_IDENTITY() ").ToString();
            }
        }
    }
}
