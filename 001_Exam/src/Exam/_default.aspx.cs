/*
 * Page code-behind with an empty Page_Load; the class only declares the form1 field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam
{
    public class _default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
          
        }
    }
}
