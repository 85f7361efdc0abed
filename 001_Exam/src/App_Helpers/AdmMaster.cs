using System;
using System.Web.UI;

/// <summary>
/// Base of the administration masters: a visitor who has not signed in goes to the sign-in.
/// </summary>
public class AdmMaster : MasterPage
{
    protected override void OnInit(EventArgs e)
    {
        if (UserHelper.GetUserId == 0)
            Response.Redirect("~/Worklog/login.aspx");
        base.OnInit(e);
    }
}
