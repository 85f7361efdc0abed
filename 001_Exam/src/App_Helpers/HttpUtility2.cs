using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Plain HTTP GET and POST with UTF-8 text.
/// </summary>
public class HttpUtility2
{
    public static string SendGetHttpRequest(string url)
    {
        using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
            return wc.DownloadString(url);
    }

    public static string SendPostHttpRequest(string url, string body)
    {
        using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
            return wc.UploadString(url, body);
    }
}
