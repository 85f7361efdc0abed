/*
 * Stores the query's activeid in a field on each load. The insert button's click handler has an
 * empty body.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.tech
{
    public partial class Add_question : System.Web.UI.Page
    {
        public string activeid = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            activeid = Request.QueryString["activeid"];
        }
        protected void InsertButton_Click(object sender, EventArgs e)
        {
      
         }

    }
}
