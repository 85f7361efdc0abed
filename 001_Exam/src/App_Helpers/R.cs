/// <summary>
/// Roles of the signed-in user.
/// </summary>
public class R
{
    /// <summary>A teacher or an administrator.</summary>
    public static bool IsTeacher
    {
        get { return UserHelper.IsInRole("teachers") || UserHelper.IsInRole("administrators"); }
    }
}
