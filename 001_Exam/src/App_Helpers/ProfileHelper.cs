using System.Web;

/// <summary>
/// The signed-in user's profile as the survey pages read it.
/// </summary>
public class ProfileHelper
{
    /// <summary>users_users.uid of the signed-in user, as text.</summary>
    public static string GetStaffId
    {
        get { return UserHelper.GetUserId.ToString(); }
    }

    public static string GetStaffCode
    {
        get { return HttpContext.Current.Session["staffcode"] as string ?? ""; }
    }
}
