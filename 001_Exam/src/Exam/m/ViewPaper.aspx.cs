/*
 * Puts the total of an answer row's score1 and score2, for the id in the query string, into
 * lbl_total.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DNHelper;

namespace exam.m
{
    public partial class ViewPaper : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            lbl_total.Text = Convert.ToString(DBHelper.Instance.ExeScalar("select score1+score2  from survery_answer where id="+int.Parse(Request.QueryString["id"])));
        }
    }
}
