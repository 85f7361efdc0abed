/*
 * Code-behind with an empty Page_Load, so the page does no server-side work beyond rendering its
 * markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace math.math
{
public partial class MyCart1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
}
