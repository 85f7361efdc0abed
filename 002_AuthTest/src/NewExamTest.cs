namespace AuthTest
{
    /// <summary>The newer exam generation (Exam/Exam, m, my, Std) from the sign-in at /Worklog/login.aspx.</summary>
    [TestClass]
    public class NewExamTest
    {
        [TestMethod]
        public void StudentSignsInToHome()
        {
            using var b = new Browser();
            var page = ExamSite.NewSignIn(b, "student1", ExamSite.NewPwd);
            Assert.AreEqual("/Exam/Exam/default.aspx", page.Url.AbsolutePath);
            StringAssert.Contains(page.Text, "欢迎，student1");

            using var t = new Browser();
            Assert.AreEqual("/Exam/Admin/Default.aspx", ExamSite.NewSignIn(t, "teacher", ExamSite.NewPwd).Url.AbsolutePath);
        }

        [TestMethod]
        public void WrongPasswordIsRefused()
        {
            using var b = new Browser();
            var page = ExamSite.NewSignIn(b, "student1", "654321");
            Assert.AreEqual("/Worklog/login.aspx", page.Url.AbsolutePath);
            StringAssert.Contains(page.Html, "用户名或密码错误");
            Assert.IsFalse(b.Get("/Exam/Exam/default.aspx").Text.Contains("student1"));
        }
    }
}
