using System;
using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Xml;

/// <summary>
/// Page messages, settings in web.config and XML files, the connection string, the cache and password hashing.
/// </summary>
public class Helper
{
    /// <summary>Shows the message in an alert when the page loads.</summary>
    public static void Result(Page page, string msg)
    {
        page.ClientScript.RegisterStartupScript(typeof(Helper), "result", "alert(" + HttpUtility.JavaScriptStringEncode(msg, true) + ");", true);
    }

    /// <summary>Shows the message in an alert, then goes to the url.</summary>
    public static void Result(Page page, string msg, string url)
    {
        page.ClientScript.RegisterStartupScript(typeof(Helper), "result", "alert(" + HttpUtility.JavaScriptStringEncode(msg, true) + ");location.href=" + HttpUtility.JavaScriptStringEncode(url, true) + ";", true);
    }

    public static string GetCon()
    {
        return GetCon("connectionString");
    }

    public static string GetCon(string name)
    {
        return ConfigurationManager.ConnectionStrings[name].ConnectionString;
    }

    /// <summary>The appSettings value of the key; "" when it is not set.</summary>
    public static string GetWebconfig(string key)
    {
        return ConfigurationManager.AppSettings[key] ?? "";
    }

    /// <summary>Writes the appSettings value of the key into web.config.</summary>
    public static void UpdateWebconfig(string key, string value)
    {
        string path = HttpContext.Current.Server.MapPath("~/web.config");
        XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
        doc.Load(path);
        XmlElement settings = (XmlElement)doc.SelectSingleNode("/configuration/appSettings");
        XmlElement add = (XmlElement)settings.SelectSingleNode("add[@key=" + (key.Contains("'") ? "\"" + key + "\"" : "'" + key + "'") + "]");
        if (add == null)
        {
            add = doc.CreateElement("add");
            add.SetAttribute("key", key);
            settings.AppendChild(add);
        }
        add.SetAttribute("value", value);
        using (System.IO.StreamWriter w = new System.IO.StreamWriter(path, false, new UTF8Encoding(false)))
            doc.Save(w);
    }

    /// <summary>The result of the query, kept in the cache under the key for ten minutes.</summary>
    public static object GetCache(string key, string sql)
    {
        object o = HttpRuntime.Cache[key];
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            HttpRuntime.Cache.Insert(key, o, null, DateTime.Now.AddMinutes(10), Cache.NoSlidingExpiration);
        }
        return o;
    }

    /// <summary>The MD5 of the text's UTF-16 bytes, as hex pairs joined by '-'.</summary>
    public static string Encrypt(string text)
    {
        using (MD5 md5 = MD5.Create())
            return BitConverter.ToString(md5.ComputeHash(Encoding.Unicode.GetBytes(text)));
    }

    /// <summary>A settings file of name/value rows (keyed by name).</summary>
    public static DataTable ReadConfigXml(string virtualPath)
    {
        DataSet ds = new DataSet();
        ds.ReadXml(HttpContext.Current.Server.MapPath(virtualPath));
        DataTable dt = ds.Tables[0];
        dt.PrimaryKey = new DataColumn[] { dt.Columns["name"] };
        return dt;
    }

    public static object ReadConfigValue(DataTable dt, string key)
    {
        DataRow row = dt.Rows.Find(key);
        return row == null ? null : row["value"];
    }

    /// <summary>Sets the values of the keys in the settings file read by ReadConfigXml and writes it back.</summary>
    public static void UpdateConfigValue(string virtualPath, DataTable dt, string[] keys, string[] values)
    {
        for (int i = 0; i < keys.Length; i++)
            dt.Rows.Find(keys[i])["value"] = values[i];
        dt.DataSet.WriteXml(HttpContext.Current.Server.MapPath(virtualPath));
    }

    /// <summary>The absolute address of a path relative to the application's root.</summary>
    public static string GetFullUrl(string relUrl)
    {
        return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + AppHelper.GetAppPath() + relUrl;
    }

    /// <summary>Sends an HTML mail through the SMTP server and sender that web.config's system.net/mailSettings name.</summary>
    public static void Sendmail(string to, string subject, string htmlBody)
    {
        using (MailMessage m = new MailMessage())
        using (SmtpClient smtp = new SmtpClient())
        {
            m.To.Add(to);
            m.Subject = subject;
            m.Body = htmlBody;
            m.IsBodyHtml = true;
            m.SubjectEncoding = m.BodyEncoding = Encoding.UTF8;
            smtp.Send(m);
        }
    }
}
