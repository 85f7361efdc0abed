// Stand-in for the MSXML2 COM XMLHTTP object: open/send make the HTTP request (send waits for the answer, also
// when open asked for an asynchronous one), then readyState is 4 and responseText holds the answer's text.
using System.IO;
using System.Net;
using System.Text;

namespace MSXML2
{
    public interface XMLHTTP
    {
        void open(string bstrMethod, string bstrUrl, object varAsync, object bstrUser, object bstrPassword);
        void send(object varBody);
        int readyState { get; }
        string responseText { get; }
        int status { get; }
    }

    public class XMLHTTPClass : XMLHTTP
    {
        string method, url;

        public int readyState { get; private set; }
        public string responseText { get; private set; }
        public int status { get; private set; }

        /// <summary>
        /// The user and password arguments are ignored here, while the MSXML object uses them to
        /// authenticate the request.
        /// </summary>
        public void open(string bstrMethod, string bstrUrl, object varAsync, object bstrUser, object bstrPassword)
        {
            method = bstrMethod; url = bstrUrl; readyState = 1;
        }

        public void send(object varBody)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method;
            if (method != "GET")
            {
                byte[] body = Encoding.UTF8.GetBytes(varBody as string ?? "");
                req.ContentType = "application/x-www-form-urlencoded";
                using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse resp;
            try { resp = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
            using (resp)
            using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
            {
                status = (int)resp.StatusCode; responseText = r.ReadToEnd(); readyState = 4;
            }
        }
    }
}
