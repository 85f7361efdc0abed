using System;
using System.Web.UI;

/// <summary>
/// Base of the administration pages: only an administrator gets in, anyone else goes to the sign-in.
/// </summary>
public class AdmBase : Page
{
    protected override void OnInit(EventArgs e)
    {
        if (!UserHelper.IsInRole("administrators"))
            Response.Redirect("~/Worklog/login.aspx");
        base.OnInit(e);
    }
}
