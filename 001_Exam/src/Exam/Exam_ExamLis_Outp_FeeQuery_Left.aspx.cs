/*
 * Code-behind for a page whose load handler does nothing, so only its markup is rendered.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Exam
{
    public class ExamLis_Outp_FeeQuery_Left : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }

}
