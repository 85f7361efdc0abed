using System.Net;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>Steps through the exam system's pages that many tests share.</summary>
    public static class ExamSite
    {
        public const string Logon = "/Exam/Modules/Sys/admin_Logon.aspx";
        public const string Admin = "admin", AdminPwd = "admin888";

        /// <summary>A name no earlier run has used.</summary>
        public static string Unique(string prefix) => prefix + DateTime.Now.ToString("HHmmssfff") + Random.Shared.Next(100);

        /// <summary>Signs in at the login page: picks the role (1 admin, 2 teacher, 3 student) as a user does
        /// (the list posts back on change), then types the name and password and presses the login button.</summary>
        public static WebPage SignIn(Browser b, string limit, string user, string pwd, string subjectId = null)
        {
            var page = b.Get(Logon);
            var roles = page.SelectOptions("Limit_Id");
            if ((roles.FirstOrDefault(o => o.Selected) ?? roles[0]).Value != limit)
                page = b.PostBack(page, new Dictionary<string, string> { ["Limit_Id"] = limit }, "Limit_Id");
            var f = new Dictionary<string, string> { ["User_Id"] = user, ["Pwd"] = pwd, ["btn_Save"] = "登录" };
            if (subjectId != null) f["Subject_Id"] = subjectId;
            return b.PostBack(page, f);
        }

        /// <summary>The newer folders' sign-in and the password of its seeded accounts (manager, teacher, student1, student2).</summary>
        public const string NewLogon = "/Worklog/login.aspx", NewPwd = "123456";

        /// <summary>Signs in at /Worklog/login.aspx with the user name and password; returns the page it leads to.</summary>
        public static WebPage NewSignIn(Browser b, string user, string pwd) =>
            b.PostBack(b.Get(NewLogon), new Dictionary<string, string> { ["username"] = user, ["pwd"] = pwd, ["btn_login"] = "登录" });

        /// <summary>Registers a student at Person_Add.aspx and returns the page's answer.</summary>
        public static WebPage Register(Browser b, string user, string pwd, string name = "张三")
        {
            var page = b.Get("/Exam/Modules/Sys/Person_Add.aspx");
            return b.PostBack(page, new Dictionary<string, string>
            {
                ["Name"] = name, ["User_Id"] = user, ["Pwd"] = pwd, ["Age"] = "20", ["Speciality"] = "计算机", ["btn_Save"] = "注册"
            });
        }

        /// <summary>Form fields from name, value pairs.</summary>
        public static Dictionary<string, string> F(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>The first table row that shows the text (and the other text, if given).</summary>
        public static string Row(WebPage p, string text, string also = "")
        {
            var m = Regex.Matches(p.Html, @"<tr\b((?!</tr>).)*" + Regex.Escape(text) + @"((?!</tr>).)*</tr>", RegexOptions.Singleline).FirstOrDefault(r => r.Value.Contains(also));
            Assert.IsNotNull(m, text + " not shown at " + p.Url);
            return m.Value;
        }

        /// <summary>The control a grid row's link button with the given label posts back as.</summary>
        public static string Cmd(WebPage p, string text, string label) =>
            Regex.Match(Row(p, text, ">" + label + "<"), @"__doPostBack\(&#39;([^&]+)&#39;[^>]*>" + label + "<").Groups[1].Value;

        /// <summary>The first link (or frame source) address that matches the pattern.</summary>
        public static string Href(string html, string pattern) => WebUtility.HtmlDecode(Regex.Match(html, @"(?:href|src)=""(" + pattern + @"[^""]*)""").Groups[1].Value);
    }
}
