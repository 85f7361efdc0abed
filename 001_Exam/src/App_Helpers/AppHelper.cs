using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// The application's virtual root and uploaded files.
/// </summary>
public class AppHelper
{
    /// <summary>The application's virtual root with a trailing "/".</summary>
    public static string GetAppPath()
    {
        string p = HttpRuntime.AppDomainAppVirtualPath ?? "/";
        return p.EndsWith("/") ? p : p + "/";
    }

    /// <summary>Saves the upload under uploads/yyyy-MM/ and returns its rooted virtual path.</summary>
    public static string SaveFile(FileUpload f)
    {
        return SaveFile(f.PostedFile);
    }

    public static string SaveFile(HttpPostedFile f)
    {
        string dir = GetAppPath() + "uploads/" + DateTime.Today.ToString("yyyy-MM") + "/";
        Directory.CreateDirectory(HttpContext.Current.Server.MapPath(dir));
        string path = dir + Guid.NewGuid().ToString() + Path.GetExtension(f.FileName).ToLower();
        f.SaveAs(HttpContext.Current.Server.MapPath(path));
        return path;
    }
}
