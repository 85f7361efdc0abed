using System;
using System.Web;
using System.Web.UI;

/// <summary>
/// The copyright line of the administration pages: the year and the company that appSetting companyname names.
/// </summary>
public class CopyRight
{
    public static void Check(Page page)
    {
        if (page.Form != null)
            page.Form.Controls.Add(new LiteralControl("<div class=\"copyright\">&copy; " + DateTime.Today.Year + " " + HttpUtility.HtmlEncode(Helper.GetWebconfig("companyname")) + "</div>"));
    }
}
