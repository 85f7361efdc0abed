/*
 * Code-behind with an empty Page_Load, for a page declaring a paged ListView and a SqlDataSource.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace exam.m
{
    public partial class examed_list : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
