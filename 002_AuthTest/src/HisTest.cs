using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>Hospital exam requests: the sign-in, requesting, managing, confirming and printing an exam.</summary>
    [TestClass]
    public class HisTest
    {
        [TestMethod]
        public void SignIn()
        {
            using var b = new Browser();
            // A visitor without a session is sent to the sign-in page.
            Assert.AreEqual(HisSite.Login, b.Get(HisSite.Exam + "Exam_Apply_Manage.aspx").Url.AbsolutePath);
            var page = HisSite.SignIn(b, HisSite.Tech, "wrong");
            StringAssert.Contains(page.Html, "账号或密码错误");
            page = HisSite.SignIn(b, HisSite.Tech);
            Assert.AreEqual(HisSite.Exam + "Exam_Apply_Manage.aspx", page.Url.AbsolutePath);
            StringAssert.Contains(page.Html, "检查申请处理");
            // The session holds the technician's department: the list's perform department.
            Assert.AreEqual("放射科", page.SelectOptions("ddlPerformDept").Single().Text);
        }
    }
}
