using System.Net.Http;
using System.Net.Http.Json;
namespace AuthTest
{
    /// <summary>
    /// Unit test class for authentication tests
    /// </summary>
    [TestClass]
    public class UnitTest1
    {
        /// <summary>
        /// Test method for authentication
        /// </summary>
        [TestMethod]
        public void AuthTest()
        {
            using var b = new Browser();
            var page = ExamSite.SignIn(b, "1", ExamSite.Admin, ExamSite.AdminPwd);
            Assert.AreEqual("/Exam/Index.aspx", page.Url.AbsolutePath);

            using var other = new Browser();
            page = ExamSite.SignIn(other, "1", ExamSite.Admin, "wrong");
            Assert.AreEqual(ExamSite.Logon, page.Url.AbsolutePath);
            StringAssert.Contains(page.Html, "用户名或者密码有误");
            // Staff choosing the student role are told to pick their role.
            StringAssert.Contains(ExamSite.SignIn(other, "3", ExamSite.Admin, ExamSite.AdminPwd).Html, "请准确选择你的权限");
        }

        /// <summary>
        /// Test method for user registration
        /// </summary>
        [TestMethod]
        public void RegTest()
        {
            using var b = new Browser();
            string user = ExamSite.Unique("s");
            StringAssert.Contains(ExamSite.Register(b, user, "pw" + user).Html, "注册成功");
            StringAssert.Contains(ExamSite.Register(b, user, "other").Html, "该学号已存在");

            // The new student signs in; with no exam arranged the score page says so (Show=3).
            var page = ExamSite.SignIn(b, "3", user, "pw" + user);
            Assert.AreEqual("/Exam/Modules/Sys/StuExam_Score.aspx", page.Url.AbsolutePath);
            StringAssert.Contains(page.Url.Query, "Show=3");
            StringAssert.Contains(page.Html, "当前,没有你要参加的考试");
            // The score page shows only the signed-in student's own scores: another visitor at its address goes to the sign-in.
            using (var other = new Browser())
                Assert.AreEqual(ExamSite.Logon, other.Get(page.Url.PathAndQuery).Url.AbsolutePath, true);

            // A student may not sign in as staff, nor with the user name as password.
            StringAssert.Contains(ExamSite.SignIn(b, "2", user, "pw" + user).Html, "用户名或者密码有误");
            string same = ExamSite.Unique("s");
            ExamSite.Register(b, same, same);
            StringAssert.Contains(ExamSite.SignIn(b, "3", same, same).Html, "你的密码和用户名相同");
        }

        [TestMethod]
        public void PasswordChangeTest()
        {
            using var b = new Browser();
            string user = ExamSite.Unique("p");
            ExamSite.Register(b, user, "old" + user);
            var page = b.Get("/Exam/Modules/Sys/Person_Edit_Pwd.aspx");
            var f = new Dictionary<string, string> { ["User_Id"] = user, ["txtOrdPwd"] = "bad", ["txtNewPwd"] = "new" + user, ["btn_Save"] = "修改" };
            StringAssert.Contains(b.PostBack(page, f).Html, "原始密码输入错误");
            f["txtOrdPwd"] = "old" + user;
            StringAssert.Contains(b.PostBack(page, f).Html, "密码修改成功");
            Assert.AreEqual("/Exam/Modules/Sys/StuExam_Score.aspx", ExamSite.SignIn(b, "3", user, "new" + user).Url.AbsolutePath);
        }
    }
}
