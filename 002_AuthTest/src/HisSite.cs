using System.Text.Json;
using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>Steps through the hospital screens that many tests share: the sign-in and the pages' AjaxPro calls.</summary>
    public static class HisSite
    {
        public const string Login = "/Web/Login.aspx", Exam = "/Web/Exam/";
        /// <summary>The seeded accounts: a technician of the radiology department with all request rights, a doctor of the clinic.</summary>
        public const string Tech = "tech", Doctor = "doctor", Pwd = "123456";

        /// <summary>Signs in at the hospital sign-in page; returns the page it leads to.</summary>
        public static WebPage SignIn(Browser b, string account, string pwd = Pwd) =>
            b.PostBack(b.Get(Login), F("txtAccount", account, "txtPassword", pwd, "btnLogin", "登录"));

        /// <summary>Calls an [AjaxMethod] of a page class (e.g. "Web.Exam.Exam_Application") as its client proxy does, with
        /// the browser's session; returns the answer's value (a DataTable comes as {Columns, Rows: [{column: value}]}).</summary>
        public static JsonElement Ajax(Browser b, string type, string method, object args)
        {
            var req = new HttpRequestMessage(HttpMethod.Post, TestEnv.SiteUrl + "/ajaxpro/" + type + ",Exam.Web.ashx") { Content = new StringContent(JsonSerializer.Serialize(args), System.Text.Encoding.UTF8, "application/json") };
            req.Headers.Add("X-AjaxPro-Method", method);
            var answer = JsonDocument.Parse(b.Send(req).Html).RootElement;
            if (answer.TryGetProperty("error", out var error)) Assert.Fail(type + "." + method + ": " + error);
            return answer.GetProperty("value").Clone();
        }
    }
}
