using System.Net;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>A page as the browser got it: its address after redirects, its status and its HTML.</summary>
    public class WebPage
    {
        public Uri Url;
        public HttpStatusCode Status;
        public string Html;
        public string ContentType;

        /// <summary>The fields a browser would post from the page's first form: hidden and text inputs,
        /// checked boxes, selected options and text areas (no buttons).</summary>
        public Dictionary<string, string> FormFields()
        {
            var f = new Dictionary<string, string>();
            var form = Regex.Match(Html, @"<form\b.*?</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            string body = form.Success ? form.Value : Html;
            foreach (Match m in Regex.Matches(body, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLowerInvariant();
                if (name == null || Attr(m.Value, "disabled") != null) continue;
                if (type == "submit" || type == "button" || type == "image" || type == "file" || type == "reset") continue;
                if ((type == "checkbox" || type == "radio") && Attr(m.Value, "checked") == null) continue;
                f[name] = Attr(m.Value, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(body, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name == null || Attr(m.Groups[1].Value, "disabled") != null) continue;
                var opts = Options(m.Groups[2].Value);
                var sel = opts.FirstOrDefault(o => o.Selected) ?? opts.FirstOrDefault();
                if (sel != null) f[name] = sel.Value;
            }
            foreach (Match m in Regex.Matches(body, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name != null) f[name] = WebUtility.HtmlDecode(m.Groups[2].Value);
            }
            return f;
        }

        /// <summary>The options (value, text) of the select list whose name or id ends with the given id.</summary>
        public List<Option> SelectOptions(string id)
        {
            foreach (Match m in Regex.Matches(Html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Groups[1].Value, "name") ?? "", eid = Attr(m.Groups[1].Value, "id") ?? "";
                if (name.EndsWith(id) || eid.EndsWith(id)) return Options(m.Groups[2].Value);
            }
            throw new AssertFailedException("no select " + id + " in " + Url);
        }

        /// <summary>The value attribute of the input whose name or id ends with the given id.</summary>
        public string InputValue(string id)
        {
            foreach (Match m in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
                if ((Attr(m.Value, "name") ?? "").EndsWith(id) || (Attr(m.Value, "id") ?? "").EndsWith(id))
                    return Attr(m.Value, "value") ?? "";
            throw new AssertFailedException("no input " + id + " in " + Url);
        }

        /// <summary>The page's text without tags, for reading what it shows.</summary>
        public string Text => WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, @"<script\b.*?</script>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " "));

        public class Option { public string Value, Text; public bool Selected; }

        static List<Option> Options(string html) =>
            Regex.Matches(html, @"<option\b([^>]*)>(.*?)</option>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(o => new Option
                {
                    Text = WebUtility.HtmlDecode(o.Groups[2].Value.Trim()),
                    Value = Attr(o.Groups[1].Value, "value") ?? WebUtility.HtmlDecode(o.Groups[2].Value.Trim()),
                    Selected = Attr(o.Groups[1].Value, "selected") != null
                }).ToList();

        public static string Attr(string tag, string name)
        {
            var m = Regex.Match(tag, @"\s" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
            if (m.Success) return WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            return Regex.IsMatch(tag, @"\s" + name + @"(\s|/?>)", RegexOptions.IgnoreCase) ? "" : null;
        }
    }

    /// <summary>Drives WebForms pages as a browser does: GET, post back with the page's state, cookies, redirects.</summary>
    public class Browser : IDisposable
    {
        public readonly CookieContainer Cookies = new CookieContainer();
        readonly HttpClient http;

        public Browser()
        {
            // Header text is UTF-8 as browsers read it: cookies (the sign-in stores the role's Chinese name) and redirect
            // addresses (Response.Redirect on Mono does not escape them) carry raw UTF-8.
            http = new HttpClient(new SocketsHttpHandler
            {
                CookieContainer = Cookies, AllowAutoRedirect = true,
                RequestHeaderEncodingSelector = (_, _) => System.Text.Encoding.UTF8,
                ResponseHeaderEncodingSelector = (_, _) => System.Text.Encoding.UTF8
            }) { Timeout = TimeSpan.FromSeconds(100) };
        }

        /// <summary>Names a browser from now on (with one that runs script the site renders the validators' client script).</summary>
        public void UserAgent(string ua) => http.DefaultRequestHeaders.UserAgent.ParseAdd(ua);

        public WebPage Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, Resolve(null, path)));

        /// <summary>Follows a link of the page as a browser does: the address is resolved against the page, and the page
        /// becomes the Referer of this and later requests.</summary>
        public WebPage Follow(WebPage from, string href)
        {
            http.DefaultRequestHeaders.Referrer = from.Url;
            return Send(new HttpRequestMessage(HttpMethod.Get, Resolve(from.Url, WebUtility.HtmlDecode(href))));
        }

        /// <summary>Posts the page's first form back: the fields it holds, then the given ones (a button's name
        /// with its value presses it); eventTarget/eventArgument fill __EVENTTARGET/__EVENTARGUMENT.</summary>
        public WebPage PostBack(WebPage page, IDictionary<string, string> fields = null, string eventTarget = null, string eventArgument = "")
        {
            var f = page.FormFields();
            if (eventTarget != null) { f["__EVENTTARGET"] = eventTarget; f["__EVENTARGUMENT"] = eventArgument; }
            if (fields != null) foreach (var kv in fields) if (kv.Value == null) f.Remove(kv.Key); else f[kv.Key] = kv.Value;
            var form = Regex.Match(page.Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
            string action = form.Success ? WebPage.Attr(form.Value, "action") : null;
            var req = new HttpRequestMessage(HttpMethod.Post, Resolve(page.Url, string.IsNullOrEmpty(action) ? page.Url.ToString() : action))
            {
                Content = new FormUrlEncodedContent(f)
            };
            return Send(req);
        }

        /// <summary>Posts the page's first form back as multipart/form-data: the fields it holds, the given ones,
        /// and the given files (form field, file name, content).</summary>
        public WebPage PostBackFiles(WebPage page, IDictionary<string, string> fields, params (string Field, string Name, byte[] Data)[] files)
        {
            var f = page.FormFields();
            foreach (var kv in fields) f[kv.Key] = kv.Value;
            var content = new MultipartFormDataContent();
            foreach (var kv in f) content.Add(new StringContent(kv.Value), kv.Key);
            foreach (var file in files) content.Add(new ByteArrayContent(file.Data), file.Field, file.Name);
            return Send(new HttpRequestMessage(HttpMethod.Post, page.Url) { Content = content });
        }

        /// <summary>The name a control with the given server id has in the page's form.</summary>
        public static string Name(WebPage page, string id)
        {
            string name = Name(page.Html, id);
            if (name == "") throw new AssertFailedException("no control " + id + " in " + page.Url);
            return name;
        }

        /// <summary>The form name of the first control in the HTML (a page or a part of one) with the given server id; "" if none.</summary>
        public static string Name(string html, string id) =>
            Regex.Match(html, @"name=""((?:[^""]*\$)?" + Regex.Escape(id) + @")""").Groups[1].Value;

        /// <summary>Ticks the check box with the given label as a browser does (its value is posted).</summary>
        public static void Tick(IDictionary<string, string> fields, WebPage page, string label)
        {
            var m = Regex.Match(page.Html, @"name=""([^""]+)"" value=""([^""]*)"" />\s*<label for=""[^""]+"">[^<]*" + Regex.Escape(label) + "<");
            fields[m.Groups[1].Value] = m.Groups[2].Value;
        }

        public WebPage Send(HttpRequestMessage req)
        {
            for (int i = 0; ; i++)
                try
                {
                    var resp = http.Send(req);
                    return new WebPage { Url = resp.RequestMessage.RequestUri, Status = resp.StatusCode, Html = resp.Content.ReadAsStringAsync().Result, ContentType = resp.Content.Headers.ContentType?.ToString() };
                }
                catch (HttpRequestException) when (req.Method == HttpMethod.Get && i < 20)
                {
                    // A site restarting after a web.config write drops its connections: a GET is asked again.
                    Thread.Sleep(1000);
                    req = new HttpRequestMessage(HttpMethod.Get, req.RequestUri);
                }
        }

        static Uri Resolve(Uri baseUrl, string path) => new Uri(baseUrl ?? new Uri(TestEnv.SiteUrl + "/"), path);

        public void Dispose() => http.Dispose();
    }
}
