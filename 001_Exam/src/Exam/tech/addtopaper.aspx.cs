/*
 * Shows the 100 newest activities from survery_defineactive in gv_list, highest id first, and
 * keeps the tid request value in a field. The grid is bound on the first GET.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DNHelper;

namespace exam.tech
{
    public partial class addtopaper : System.Web.UI.Page
    {
        public string tid = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            tid = Request["tid"];
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        public void Bind()
        {
            string sql = " select top 100 id, title,adddate,ispublish from survery_defineactive order by id desc  ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            gv_list.DataSource = ds;
            gv_list.DataBind();
        }

        protected void gv_list_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {

            // Setting PageIndex alone shows nothing new, because the grid is not bound on other
            // postbacks; Bind refills it for the chosen page.
            gv_list.PageIndex = e.NewPageIndex;
            Bind();
        }
    }
}
