using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The newer exam generation (Exam/Exam, m, my, Std) from the sign-in at /Worklog/login.aspx.</summary>
    [TestClass]
    public class NewExamTest
    {
        const string Pwd = ExamSite.NewPwd;

        static Browser SignedIn(string user)
        {
            var b = new Browser();
            ExamSite.NewSignIn(b, user, Pwd);
            return b;
        }

        // A form post that is not a postback (what the pages' scripts send).
        static WebPage Post(Browser b, string path, Dictionary<string, string> fields) =>
            b.PostBack(new WebPage { Url = new Uri(new Uri(TestEnv.SiteUrl), path), Html = "" }, fields);

        // Opens the paper as the student (a new attempt) and hands in the answers (question id, answer); returns the attempt's id.
        static string TakePaper(Browser b, int paper, params (int Q, string A)[] answers)
        {
            var page = b.Get("/Exam/Exam/Paper.aspx?activeid=" + paper);
            string id = page.InputValue("hf_newid");
            var f = new Dictionary<string, string> { ["id"] = id };
            foreach (var (q, a) in answers) f["q" + q] = a;
            Assert.AreEqual(id, Post(b, "/Exam/Exam/ajax/save_answer.aspx", f).Html);
            return id;
        }

        [TestMethod]
        public void SignIn()
        {
            using var b = new Browser();
            var page = ExamSite.NewSignIn(b, "student1", Pwd);
            Assert.AreEqual("/Exam/Exam/default.aspx", page.Url.AbsolutePath);
            StringAssert.Contains(page.Text, "欢迎，student1");

            using var t = new Browser();
            Assert.AreEqual("/Exam/Admin/Default.aspx", ExamSite.NewSignIn(t, "teacher", Pwd).Url.AbsolutePath);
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

        [TestMethod]
        public void StudentTakesPaper()
        {
            using var b = SignedIn("student2");
            var waiting = b.Follow(b.Get("/Exam/Exam/default.aspx"), "Waiting.aspx");
            StringAssert.Contains(ExamSite.Row(waiting, "数学测验"), "Paper.aspx?activeid=1");
            var paper = b.Get("/Exam/Exam/Paper.aspx?activeid=1");
            StringAssert.Contains(paper.Text, "李四");
            var questions = b.Get("/Exam/m/ajax/question.aspx?activeid=1").Html;
            StringAssert.Contains(questions, "\"typesname\":\"多选题\"");
            StringAssert.Contains(questions, "3的平方是________");

            // Single, multiple and true/false right, the fill-in left to the teacher: 2 + 4 + 2.
            string id = TakePaper(b, 1, (1, "B"), (2, "AC"), (3, "A"), (4, "9"));
            Assert.AreEqual("8", Regex.Match(b.Get("/Exam/Exam/auto_score.aspx?id=" + id).Text, @"客观题得分：\s*(\S+)").Groups[1].Value);
            var done = b.Get("/Exam/Exam/examed.aspx");
            var view = b.Follow(done, ExamSite.Href(done.Html, "ViewPaper.aspx\\?activeid=1&amp;id=" + id));
            StringAssert.Matches(view.Text, new Regex(@"得分：\s*8\s*/ 总分：\s*10"));
        }
    }
}
