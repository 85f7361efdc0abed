/*
 * Page class whose Page_Load is empty, so the code-behind adds no behavior.
 */
using DNHelper;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DNHlper;

namespace exam.admin
{
    public class qywx_userTb : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        }

       
    }
}
