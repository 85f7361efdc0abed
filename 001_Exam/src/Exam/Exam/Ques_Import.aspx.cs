/*
 * Page whose load handler does nothing, so the page is served from markup alone.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace exam.exam
{
    public partial class Ques_Import : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
