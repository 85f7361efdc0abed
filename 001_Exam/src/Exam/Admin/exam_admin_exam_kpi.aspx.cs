/*
 * Lists each distinct examinee who has a reviewed answer in the chosen year, shown as display name
 * with the user name in brackets. The year comes from the query string or defaults to the current
 * one. The list rebinds on every request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace exam.Admin
{
    public partial class Exam_kpi : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int year = DateTime.Now.Year;
            if (Request.QueryString["year"] != null)
            {
                year = int.Parse(Request.QueryString["year"]);
            }
            if (!Page.IsPostBack)
            {
                ReportingHelper.InitYear(ddl_year);
                
                try
                {
                    // A year missing from the list makes FindByText return null; the exception is
                    // swallowed.
                    ddl_year.Items.FindByText(year.ToString()).Selected = true;
                }
                catch { }
            }

            // The range runs from 'Y-1-1' inclusive up to '(Y+1)-1-1' exclusive, for the whole of
            // year Y.
            string sql = @"
 select  
 displayname+'('+username+')' as name 
 from exam_answer 
 where ispy=1 and adddate>='" + year + "-1-1' and adddate<'" + (year + 1) + @"-1-1' 
group by displayname+'('+username+')' 
";
            lv.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv.DataBind();
        }
    }
}
