using System.Net;
using System.Text;

/// <summary>
/// HTTP GET and POST with UTF-8 text and the given content type (the DingTalk calls).
/// </summary>
public class DdHttpUtility
{
    public static string SendGetHttpRequest(string url, string contentType)
    {
        using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
        {
            wc.Headers[HttpRequestHeader.ContentType] = contentType;
            return wc.DownloadString(url);
        }
    }

    public static string SendPostHttpRequest(string url, string body, string contentType)
    {
        using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
        {
            wc.Headers[HttpRequestHeader.ContentType] = contentType;
            return wc.UploadString(url, body);
        }
    }
}
