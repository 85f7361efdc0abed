/*
 * Page code-behind whose Page_Load is empty, so this class adds no behavior beyond declaring
 * lbl_count.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.Std
{
    public class Default : System.Web.UI.Page
    {
        protected Label lbl_count;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
