using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The oldest exam pages (Chinese tables, sign-in at Login.aspx: the name in a cookie, the password in the session), with the seeded teacher T001 and student S001.</summary>
    [TestClass]
    public class OldExamTest
    {
        static WebPage Login(Browser b, string id, string pwd, bool teacher = false) =>
            b.PostBack(b.Get("/Exam/Login.aspx"), new Dictionary<string, string>
            { ["TextBox1"] = id, ["TextBox2"] = pwd, ["Lx"] = teacher ? "RadioButton2" : "RadioButton1", ["Button1"] = "登录" });

        static string Href(WebPage p, string text) =>
            System.Net.WebUtility.HtmlDecode(Regex.Match(p.Html, @"href=""([^""]*)"">" + Regex.Escape(text) + "<").Groups[1].Value);

        // The teacher draws 5 questions of each kind and saves the paper; returns the Tech.aspx page that lists it.
        static WebPage BuildPaper(Browser b, string name)
        {
            var page = b.Get("/Exam/" + Href(Login(b, "T001", "123456", true), "组卷"));
            for (int i = 1; i <= 4; i++) page = b.PostBack(page, new Dictionary<string, string> { ["Button" + i] = "抽题" });
            Thread.Sleep(1000); // a paper is named by the second it is saved in
            return b.PostBack(page, new Dictionary<string, string> { ["TextBox1"] = name, ["Button5"] = "保存试卷" });
        }

        // Answers A to every single choice and A+B to every multiple choice, types the fill-in text, ticks every true/false box if tf.
        static Dictionary<string, string> Answer(WebPage p, string fill, bool tf)
        {
            var f = new Dictionary<string, string> { ["Button1"] = "交卷" };
            foreach (Match m in Regex.Matches(p.Html, @"name=""([^""]+\$(X|CheckBox[125]|TextBox1))"""))
                f[m.Groups[1].Value] = m.Groups[2].Value == "X" ? "RadioButton1" : m.Groups[2].Value == "TextBox1" ? fill : tf || m.Groups[2].Value != "CheckBox5" ? "on" : null;
            return f;
        }

        [TestMethod]
        public void TeacherBuildsPaper()
        {
            using var b = new Browser();
            string name = ExamSite.Unique("卷");
            var page = BuildPaper(b, name);
            Assert.AreEqual("/Exam/Tech.aspx", page.Url.AbsolutePath);
            page = b.Get("/Exam/" + Href(page, name));
            StringAssert.Contains(page.Text, "已考试人数:0");

            using var s = new Browser();
            var q = s.Get("/Exam/" + Href(Login(s, "S001", "123456"), name));
            // The paper's scores are the teacher's: a student at their address goes to the sign-in.
            Assert.AreEqual("/Exam/Login.aspx", s.Get(page.Url.PathAndQuery).Url.AbsolutePath);
            Assert.AreEqual(20, Regex.Matches(q.Html, @"name=""([^""]+\$(X|CheckBox1|TextBox1|CheckBox5))""").Select(m => m.Groups[1].Value).Distinct().Count());
        }

        [TestMethod]
        public void StudentTakesPaperAndTeacherSeesScore()
        {
            using var t = new Browser();
            string name = ExamSite.Unique("卷");
            string scores = "/Exam/" + Href(BuildPaper(t, name), name);

            using var b = new Browser();
            var page = b.Get("/Exam/" + Href(Login(b, "S001", "123456"), name));
            // 4 of 5 single (8), 4 multiple exact + 1 partial (18), 1 fill-in (3), 4 true/false (4).
            // The score shows in an alert before the student goes back to the start page.
            StringAssert.Contains(b.PostBack(page, Answer(page, "位", true)).Html, "alert('当前得分为33')");
            StringAssert.Contains(b.Get("/Exam/Stu.aspx").Text, "上次得分: 33");

            page = t.Get(scores);
            StringAssert.Contains(page.Text, "已考试人数:1");
            StringAssert.Matches(page.Text, new Regex(@"S001\s+33"));
            page = t.PostBack(page, new Dictionary<string, string> { ["DropDownList1"] = "及格", ["Button1"] = "查询" });
            Assert.IsFalse(page.Text.Contains("S001"));

            // Again for 0: C for every single choice and D alone for every multiple choice (no answer is C or holds D),
            // nothing filled in, only the false statement ticked. 全部 lists a score on its band's edge.
            var again = b.Get("/Exam/" + Href(Login(b, "S001", "123456"), name));
            var f = new Dictionary<string, string> { ["Button1"] = "交卷", [Regex.Match(again.Html, @"硬盘属于内存储器.*?name=""([^""]+\$CheckBox5)""", RegexOptions.Singleline).Groups[1].Value] = "on" };
            foreach (Match m in Regex.Matches(again.Html, @"name=""([^""]+\$)(X|CheckBox4)"""))
                f[m.Groups[1].Value + m.Groups[2].Value] = m.Groups[2].Value == "X" ? "RadioButton3" : "on";
            StringAssert.Contains(b.PostBack(again, f).Html, "alert('当前得分为0')");
            StringAssert.Contains(b.Get("/Exam/Stu.aspx").Text, "上次得分: 0");
            page = t.PostBack(t.Get(scores), new Dictionary<string, string> { ["DropDownList1"] = "全部", ["Button1"] = "查询" });
            StringAssert.Matches(page.Text, new Regex(@"S001\s+0\s"));
        }

        [TestMethod]
        public void StudentTakesSelfTest()
        {
            using var b = new Browser();
            var page = b.Get("/Exam/" + Href(Login(b, "S001", "123456"), "自测"));
            StringAssert.Contains(b.PostBack(page, new Dictionary<string, string> { ["Button1"] = "交卷" }).Html, "以下题目未选择1,2,3,4,5,6,7,8,9,10,");
            // 8 + 18, nothing filled in, no box ticked: the one false statement scores 1.
            // The score shows in an alert before the student goes back to the start page.
            StringAssert.Contains(b.PostBack(page, Answer(page, "", false)).Html, "alert('当前得分为27')");
            StringAssert.Contains(b.Get("/Exam/Stu.aspx").Text, "上次得分: 27");
        }

        [TestMethod]
        public void StudentLeavesMessage()
        {
            using var b = new Browser();
            var page = b.Get("/Exam/" + Href(Login(b, "S001", "123456"), "给王老师留言"));
            StringAssert.Contains(page.Text, "王老师");
            // The box left as it came (the page renders whitespace into it) sends nothing.
            Assert.IsFalse(b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "Button1")] = "发送" }).Html.Contains("发送成功"));
            page = b.PostBack(page, new Dictionary<string, string>
            { [Browser.Name(page, "TextBox2")] = "请问第3题", [Browser.Name(page, "Button1")] = "发送" });
            StringAssert.Contains(page.Html, "发送成功!");
        }

        [TestMethod]
        public void WebForm2ShowsRandomRows()
        {
            using var b = new Browser();
            var page = b.Get("/Exam/WebForm2.aspx");
            StringAssert.Contains(page.Html, "4甲乙丙丁戊己庚辛壬");
            StringAssert.Matches(page.Html, new Regex(@"id=""Label6"">[甲乙丙丁戊己庚辛壬]<"));
        }

        [TestMethod]
        public void SignInKeepsThePasswordOutOfCookies()
        {
            using var b = new Browser();
            Assert.AreEqual("/Exam/Stu.aspx", Login(b, "S001", "123456").Url.AbsolutePath, true);
            Assert.IsFalse(b.Cookies.GetAllCookies().Any(c => c.Value == "123456"));
        }

        [TestMethod]
        public void BadPasswordAndUnapprovedAreRefused()
        {
            using var b = new Browser();
            Assert.AreEqual("/Exam/Login.aspx", b.Get("/Exam/Stu.aspx").Url.AbsolutePath);
            foreach (var (id, pwd, teacher) in new[] { ("S001", "bad", false), ("S002", "123456", false) })
            {
                var page = Login(b, id, pwd, teacher);
                Assert.AreEqual("/Exam/Login.aspx", page.Url.AbsolutePath);
                StringAssert.Contains(page.Html, "用户名或密码错误");
            }
        }
    }
}
