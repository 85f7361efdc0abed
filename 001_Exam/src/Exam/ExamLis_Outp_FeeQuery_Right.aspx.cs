/*
 * Code-behind for the fee query page; its load handler is empty, so the page renders only its
 * markup with no server-side setup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Exam
{
    /// <summary>
    /// 费用查询
    /// </summary>
    public partial class ExamLis_Outp_FeeQuery_Right : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
         
        }
    }
}
