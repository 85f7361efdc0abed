/*
 * Record-list page whose only code-behind logic is a delete. A request with t=del removes the
 * survery_answer row with the given id as a SQL parameter. Response.End then stops the page so
 * nothing else is rendered.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace exam.admin
{
    public class records : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_title;
        protected System.Web.UI.WebControls.TextBox txt_username;
        protected System.Web.UI.WebControls.TextBox txt_from;
        protected System.Web.UI.WebControls.TextBox txt_to;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.ListView ListView1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "del")
            {
                DBHelper.Instance.ExeNonquery(" delete from survery_answer where id=@id", new SqlParameter[] { new SqlParameter("@id", Request["id"]) });
                Response.End();


            }
        }


    }
}
