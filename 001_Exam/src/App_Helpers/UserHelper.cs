using System.Data.SqlClient;
using System.Web;

/// <summary>
/// The signed-in user of the newer folders, as /Worklog/login.aspx stores it in the session.
/// </summary>
public class UserHelper
{
    /// <summary>users_users.uid of the signed-in user; 0 when nobody is signed in.</summary>
    public static int GetUserId
    {
        get
        {
            object o = HttpContext.Current.Session["SessionMyID"];
            return o == null ? 0 : (int)o;
        }
    }

    public static string GetUserName
    {
        get { return HttpContext.Current.Session["username"] as string; }
    }

    /// <summary>Whether users_usersinroles gives the signed-in user the role.</summary>
    public static bool IsInRole(string role)
    {
        return GetUserId > 0 && DBHelper.Instance.ExeScalar("select count(*) from users_usersinroles where uid=@uid and rolename=@rolename",
            new SqlParameter[] { new SqlParameter("@uid", GetUserId), new SqlParameter("@rolename", role) }) != "0";
    }
}
