using System.Net;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The staff screens of the newer exam generation (Exam/Admin, Exam/tech), from the sign-in at /Worklog/login.aspx.</summary>
    [TestClass]
    public class ExamAdminTest
    {
        static Browser Staff(string user = "teacher")
        {
            var b = new Browser();
            ExamSite.NewSignIn(b, user, ExamSite.NewPwd);
            return b;
        }

        [TestMethod]
        public void AdminHome()
        {
            using var b = Staff("manager");
            var page = b.Get("/Exam/Admin/Default.aspx");
            Assert.AreEqual(HttpStatusCode.OK, page.Status);
            StringAssert.Contains(page.Html, "class=\"layui-this\"><a href=\"/Exam/Admin/Default.aspx\"");
            StringAssert.Contains(page.Html, "class=\"copyright\"");

            using var anon = new Browser();
            Assert.AreEqual("/Exam/login.aspx", anon.Get("/Exam/Admin/Default.aspx").Url.AbsolutePath);
        }
    }
}
