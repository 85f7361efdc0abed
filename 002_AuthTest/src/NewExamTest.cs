/*
 * Tests the newer exam pages: sign-in, students taking papers on the desktop, mobile and
 * survey-style pages, objective scoring, the attempt limit, teacher marking, candidate lists,
 * question pages and password change. TakePaper does what the page scripts do: opening a paper
 * starts an attempt whose id sits in hf_newid, and the answers are posted to save_answer.aspx as
 * q<question id> fields; that call echoes the id back. Score then reads the objective score for an
 * attempt from auto_score.aspx. Post, TakePaper and Score are internal, so other test classes can
 * call them. The tests rely on seeded data: papers 1 to 3, teacher, and student1 and student2
 * (shown as 张三 and 李四). MobileChangesPassword changes the shared password and sets it back at the
 * end.
 */
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The newer exam generation (Exam/Exam, m, my, Std) from the sign-in at /Worklog/login.aspx.</summary>
    [TestClass]
    public class NewExamTest
    {
        /// <summary>
        /// The one password that the seeded accounts sign in with.
        /// </summary>
        const string Pwd = ExamSite.NewPwd;

        /// <summary>
        /// Returns a new browser signed in as the given user; the caller disposes it.
        /// </summary>
        static Browser SignedIn(string user)
        {
            var b = new Browser();
            ExamSite.NewSignIn(b, user, Pwd);
            return b;
        }

        // A form post that is not a postback (what the pages' scripts send).
        internal static WebPage Post(Browser b, string path, Dictionary<string, string> fields) =>
            b.PostBack(new WebPage { Url = new Uri(new Uri(TestEnv.SiteUrl), path), Html = "" }, fields);

        // Opens the paper as the student (a new attempt) and hands in the answers (question id, answer); returns the attempt's id.
        internal static string TakePaper(Browser b, int paper, params (int Q, string A)[] answers) => TakePaper(b, "/Exam/Exam/Paper.aspx", paper, answers);

        /// <summary>
        /// Takes the page path as well, so the mobile paper page can start the attempt too.
        /// </summary>
        static string TakePaper(Browser b, string at, int paper, params (int Q, string A)[] answers)
        {
            // Each GET of the paper page starts a new attempt while the attempt limit allows one.
            var page = b.Get(at + "?activeid=" + paper);
            // hf_newid is empty when the page refuses a further attempt (see AttemptLimit).
            string id = page.InputValue("hf_newid");
            var f = new Dictionary<string, string> { ["id"] = id };
            // Each answer goes under "q" plus its question id; a repeated id keeps the last
            // answer.
            foreach (var (q, a) in answers) f["q" + q] = a;
            // save_answer echoes the attempt id when it has stored the answers.
            Assert.AreEqual(id, Post(b, "/Exam/Exam/ajax/save_answer.aspx", f).Html);
            return id;
        }

        /// <summary>
        /// A student lands on the Exam home page and the teacher on the Admin home page.
        /// </summary>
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

        /// <summary>
        /// A wrong password keeps the browser on the login page and leaves it without a signed-in
        /// home page.
        /// </summary>
        [TestMethod]
        public void WrongPasswordIsRefused()
        {
            using var b = new Browser();
            var page = ExamSite.NewSignIn(b, "student1", "654321");
            Assert.AreEqual("/Worklog/login.aspx", page.Url.AbsolutePath);
            StringAssert.Contains(page.Html, "用户名或密码错误");
            Assert.IsFalse(b.Get("/Exam/Exam/default.aspx").Text.Contains("student1"));
        }

        /// <summary>
        /// student2 finds paper 1 among the papers waiting to be taken, opens it, answers it and
        /// reads the score back from the list of taken papers.
        /// </summary>
        [TestMethod]
        public void StudentTakesPaper()
        {
            using var b = SignedIn("student2");
            var waiting = b.Follow(b.Get("/Exam/Exam/default.aspx"), "Waiting.aspx");
            StringAssert.Contains(ExamSite.Row(waiting, "数学测验"), "Paper.aspx?activeid=1");
            var paper = b.Get("/Exam/Exam/Paper.aspx?activeid=1");
            StringAssert.Contains(paper.Text, "李四");
            // The question feed for paper 1 includes the multiple-choice type and the fill-in
            // text, which the answers below rely on.
            var questions = b.Get("/Exam/m/ajax/question.aspx?activeid=1").Html;
            StringAssert.Contains(questions, "\"typesname\":\"多选题\"");
            StringAssert.Contains(questions, "3的平方是________");

            // Single, multiple and true/false right, the fill-in left to the teacher: 2 + 4 + 2.
            string id = TakePaper(b, 1, (1, "B"), (2, "AC"), (3, "A"), (4, "9"));
            // 8 points: single 2 plus multiple 4 plus true/false 2, with the fill-in not scored
            // automatically.
            Assert.AreEqual("8", Score(b, id));
            var done = b.Get("/Exam/Exam/examed.aspx");
            // The link is matched in the HTML, so & appears as &amp; and ? is escaped for the
            // regex.
            var view = b.Follow(done, ExamSite.Href(done.Html, "ViewPaper.aspx\\?activeid=1&amp;id=" + id));
            StringAssert.Matches(view.Text, new Regex(@"得分：\s*8\s*/ 总分：\s*10"));
            // student1 at student2's address of the paper sees no score.
            using (var o = SignedIn("student1")) Assert.IsFalse(Regex.IsMatch(o.Get(view.Url.PathAndQuery).Text, @"得分：\s*\d"));
        }

        /// <summary>
        /// Captures the first non-space token after 客观题得分; it is an empty string when the label is
        /// missing.
        /// </summary>
        internal static string Score(Browser b, string id) => Regex.Match(b.Get("/Exam/Exam/auto_score.aspx?id=" + id).Text, @"客观题得分：\s*(\S+)").Groups[1].Value;

        /// <summary>
        /// Checks the scoring rules on paper 1 through three separate attempts.
        /// </summary>
        [TestMethod]
        public void ObjectiveScoring()
        {
            using var b = SignedIn("student2");
            // Letters in any case; a right subset of a multiple choice earns half (multi_sub_answer_type 1); a wrong true/false nothing.
            Assert.AreEqual("4", Score(b, TakePaper(b, 1, (1, "b"), (2, "a"), (3, "B"))));
            // A wrong letter among the chosen ones earns nothing; an empty paper scores 0.
            Assert.AreEqual("0", Score(b, TakePaper(b, 1, (2, "ABC"))));
            // With no answers at all, the score is 0.
            Assert.AreEqual("0", Score(b, TakePaper(b, 1)));
        }

        /// <summary>
        /// Paper 2 allows one attempt for student1: once taken, the page refuses it and the waiting
        /// list drops it.
        /// </summary>
        [TestMethod]
        public void AttemptLimit()
        {
            using var b = SignedIn("student1");
            StringAssert.Contains(b.Get("/Exam/Exam/Waiting.aspx").Text, "数学考试");
            TakePaper(b, 2, (1, "B"));
            var again = b.Get("/Exam/Exam/Paper.aspx?activeid=2");
            StringAssert.Contains(again.Html, "您已经考过此试卷");
            Assert.AreEqual("", again.InputValue("hf_newid"));
            Assert.IsFalse(b.Get("/Exam/Exam/Waiting.aspx").Text.Contains("数学考试"));
        }

        /// <summary>
        /// student1 makes attempts; the teacher scores one by hand, one through piyue, and the rest
        /// by their objective score, then exports the list and deletes an attempt.
        /// </summary>
        [TestMethod]
        public void TeacherMarksScores()
        {
            using var s = SignedIn("student1");
            // Attempt x gets single, multiple and true/false right (8 objective points); y gets
            // only the single right (2).
            string x = TakePaper(s, 1, (1, "B"), (2, "AC"), (3, "A")), y = TakePaper(s, 1, (1, "B"));
            using var t = SignedIn("teacher");
            const string list = "/Exam/Exam/score_list.aspx?activeid=1";
            var page = t.Get(list);
            // The list shows the paper's total of 10, and the row for attempt x shows the
            // student's name.
            StringAssert.Matches(page.Text, new Regex(@"试卷总分：\s*10\s"));
            StringAssert.Contains(ExamSite.Row(page, "setScore(" + x + ","), "张三");

            // A subjective score by hand (score_list and ajax/piyue), then the rest marked by their objective score.
            t.Get("/Exam/Exam/score_list.aspx?t=setscore&id=" + x + "&totalscore=10&score1=8&score2=1"); // its answer: see MarkingAndReports
            // 2 plus 3 makes 5, which piyue grades as 差.
            Assert.AreEqual("差", t.Get("/Exam/Exam/ajax/piyue.aspx?id=" + y + "&totalscore=10&score1=2&score2=3").Html);
            // z is taken after the hand marking and gets single and multiple right: 2 + 4 = 6.
            string z = TakePaper(s, 1, (1, "B"), (2, "AC"));
            // Autoscore for paper 1 marks attempts by their objective score, so z shows 6 and 中,
            // while x keeps its hand-given 9.
            t.Get("/Exam/Exam/score_list.aspx?t=autoscore&id=1&totalscore=10");
            page = t.Get(list);
            StringAssert.Matches(ExamSite.Row(page, "setScore(" + x + ","), new Regex(@"<td>9</td><td>优</td><td>teacher</td>"));
            StringAssert.Matches(ExamSite.Row(page, "setScore(" + z + ","), new Regex(@"<td>6</td><td>中</td><td>teacher</td>"));

            // The export is an .xlsx file (a zip); a deleted answer sheet leaves the list.
            var xlsx = t.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "btn")] = "导出Excel" });
            StringAssert.EndsWith(xlsx.Url.AbsolutePath, ".xlsx");
            // An .xlsx file is a zip archive, and zip data starts with the bytes PK.
            StringAssert.StartsWith(xlsx.Html, "PK");
            // Deleting y removes its row; the check looks for y's setScore call.
            t.Get("/Exam/Exam/score_list.aspx?t=del&id=" + y);
            Assert.IsFalse(t.Get(list).Html.Contains("setScore(" + y + ","));
        }

        /// <summary>
        /// Makes candidates for paper 3: 李四 by search and add, and user 3 twice through the ajax
        /// call.
        /// </summary>
        [TestMethod]
        public void TeacherChoosesCandidates()
        {
            using var t = SignedIn("teacher");
            var add = t.Get("/Exam/Exam/exam_users_add_std.aspx?sid=3");
            add = t.PostBack(add, new Dictionary<string, string> { [Browser.Name(add, "txt_username")] = "李四", [Browser.Name(add, "btn_search")] = "查询" });
            // Searching for 李四 leaves 张三 out of the results.
            Assert.IsFalse(add.Text.Contains("张三"));
            // The add link is taken from the row of the found user.
            t.Follow(add, ExamSite.Href(ExamSite.Row(add, "李四"), "exam_users_add_std.aspx\\?t=add"));
            t.Get("/Exam/Exam/ajax/addpaperuser.aspx?t=single&sid=3&uid=3");
            // User 3 is added a second time, yet the list counts two people, so the repeat does
            // not count twice.
            t.Get("/Exam/Exam/ajax/addpaperuser.aspx?t=single&sid=3&uid=3");
            var list = t.Get("/Exam/Exam/exam_users_by_sid.aspx?sid=3");
            StringAssert.Matches(list.Text, new Regex(@"考生名单（\s*2\s*人）"));
            // Once added, student2 (李四) sees paper 3 (数学补考) among the papers waiting.
            using (var s = SignedIn("student2")) StringAssert.Contains(s.Get("/Exam/Exam/Waiting.aspx").Text, "数学补考");

            // Removing uid 3 leaves one candidate and takes 张三 off the list, so uid 3 is 张三.
            t.Get("/Exam/Exam/exam_users_by_sid.aspx?t=del&uid=3&sid=3");
            list = t.Get("/Exam/Exam/exam_users_by_sid.aspx?sid=3");
            StringAssert.Matches(list.Text, new Regex(@"考生名单（\s*1\s*人）"));
            Assert.IsFalse(list.Text.Contains("张三"));
        }

        /// <summary>
        /// Checks that the teacher's question list, its filters, the editor (with and without an
        /// id), the import page, the intro page and the Std home page open.
        /// </summary>
        [TestMethod]
        public void TeacherQuestionPages()
        {
            using var t = SignedIn("teacher");
            var page = t.Get("/Exam/Exam/Ques_Lists.aspx");
            StringAssert.Matches(page.Text, new Regex(@"用户\s*\d+\s*人，试题\s*\d+\s*道"));
            CollectionAssert.Contains(page.SelectOptions("ddl_qtype").Select(o => o.Value).ToList(), "判断题");
            CollectionAssert.Contains(page.SelectOptions("ddl_source").Select(o => o.Value).ToList(), "历年真题");
            // Posting with the dropdown's own name as the event target stands in for its auto
            // postback, which filters the list to 多选题.
            page = t.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "ddl_qtype")] = "多选题" }, Browser.Name(page, "ddl_qtype"));
            StringAssert.Contains(page.Text, "哪些是偶数");
            Assert.IsFalse(page.Text.Contains("1+1=?"));
            CollectionAssert.Contains(t.Get("/Exam/Exam/Ques_Edit.aspx?id=2").SelectOptions("ddl_coursename").Select(o => o.Text).ToList(), "数学");
            CollectionAssert.Contains(t.Get("/Exam/Exam/Ques_Edit.aspx").SelectOptions("ddl_coursename").Select(o => o.Text).ToList(), "数学", "a new question (no id)");
            StringAssert.Contains(t.Get("/Exam/Exam/Ques_Import.aspx").Text, "导入试题");
            StringAssert.Contains(t.Get("/Exam/Exam/intro.aspx").Text, "考试说明");
            StringAssert.Contains(t.Get("/Exam/Std/Default.aspx").Html, "Waiting.aspx");
        }

        /// <summary>
        /// student1 on the mobile pages: paper 1 from the waiting list, then the survey-style paper
        /// 2.
        /// </summary>
        [TestMethod]
        public void MobilePages()
        {
            using var b = SignedIn("student1");
            var home = b.Get("/Exam/m/default.aspx");
            var wait = b.Follow(home, "Wait.aspx");
            StringAssert.Contains(ExamSite.Row(wait, "数学测验"), "paper.aspx?activeid=1");
            // B for question 1 is right (2 points) and B for question 3 is wrong, so the taken
            // list shows 2分.
            string id = TakePaper(b, "/Exam/m/paper.aspx", 1, (1, "B"), (3, "B"));
            // auto_score opened without an id still shows that the hand-in succeeded.
            StringAssert.Contains(b.Get("/Exam/m/auto_score.aspx").Text, "交卷成功");
            StringAssert.Contains(ExamSite.Row(b.Follow(home, "examed_list.aspx"), "ViewPaper.aspx?activeid=1&amp;id=" + id), "2分");

            // The survey-style paper 2 may be opened once.
            Assert.AreNotEqual("", b.Get("/Exam/m/Paper.2.aspx?activeid=2").InputValue("hf_newid"));
            // The second opening of paper 2 is refused and has no attempt id.
            var again = b.Get("/Exam/m/Paper.2.aspx?activeid=2");
            StringAssert.Contains(again.Html, "您已经考过此试卷");
            Assert.AreEqual("", again.InputValue("hf_newid"));
        }

        /// <summary>
        /// Changes student2's password on the mobile profile page, checks that only the new one
        /// works, then sets the shared one back.
        /// </summary>
        [TestMethod]
        public void MobileChangesPassword()
        {
            using var b = SignedIn("student2");
            // Each call fetches the profile, checks that the username field belongs to student2,
            // and posts the new password.
            WebPage Change(string pwd)
            {
                var page = b.Get("/Exam/m/MyProfile.aspx");
                Assert.AreEqual("student2", page.InputValue("username"));
                return b.PostBack(page, new Dictionary<string, string> { ["pwd"] = pwd, ["txt_submits"] = "保存" });
            }
            StringAssert.Contains(Change("abc123").Html, "修改成功");
            using (var n = new Browser()) Assert.AreEqual("/Worklog/login.aspx", ExamSite.NewSignIn(n, "student2", Pwd).Url.AbsolutePath);
            using (var n = new Browser()) Assert.AreEqual("/Exam/Exam/default.aspx", ExamSite.NewSignIn(n, "student2", "abc123").Url.AbsolutePath);
            // Restores the shared password so that other tests signing in as student2 with Pwd
            // still succeed.
            Change(Pwd);
        }

        /// <summary>
        /// student1 takes paper 1 on the survey-style page, the subjective part is scored, then the
        /// teacher takes survey 2 once.
        /// </summary>
        [TestMethod]
        public void SurveyStyleExam()
        {
            using var b = SignedIn("student1");
            // Opening Doing.aspx starts an attempt with the name filled in from the account and
            // the attempt id in hf_newid.
            var page = b.Get("/Exam/my/Doing.aspx?activeid=1");
            Assert.AreEqual("张三", page.InputValue("truename"));
            string id = page.InputValue("hf_newid");
            // Single and true/false right, one of the two even numbers (half of 4), the fill-in for the teacher.
            var done = b.PostBack(page, new Dictionary<string, string> { ["ctrl1"] = "B", ["ctrl2$2"] = "C", ["ctrl3"] = "A", ["ctrl4"] = "9", ["mobile"] = "13800000000", ["Button1"] = "交卷" });
            Assert.AreEqual("/Exam/my/auto_setscore.aspx", done.Url.AbsolutePath);
            // 2 for the single, 2 for half the multiple, 2 for true/false: 6, with the fill-in
            // left unscored.
            StringAssert.Matches(done.Text, new Regex(@"客观题得分：\s*6\s"));

            // The answer sheet shows the submitted C beside the reference answer AC.
            var sheet = b.Get("/Exam/Exam/view_score.aspx?activeid=1&id=" + id);
            StringAssert.Matches(sheet.Text, new Regex(@"姓名\s+张三"));
            StringAssert.Contains(sheet.Text, "我的答案：C");
            StringAssert.Contains(sheet.Text, "参考答案：AC");
            // A subjective score of 2 added to the objective 6 gives the 8 shown on ViewPaper.
            b.Get("/Exam/Exam/ajax/update_score2.aspx?aid=" + id + "&score2=2");
            StringAssert.Matches(b.Get("/Exam/Exam/ViewPaper.aspx?activeid=1&id=" + id).Text, new Regex(@"得分：\s*8\s"));

            // Survey 2 may be taken once: it is handed in, then refused.
            using var t = SignedIn("teacher");
            // The teacher also reaches the survey page and hands in with only a name.
            page = t.Get("/Exam/my/Doing.aspx?activeid=2");
            Assert.AreEqual("/Exam/my/auto_setscore.aspx", t.PostBack(page, new Dictionary<string, string> { ["truename"] = "王老师", ["Button1"] = "交卷" }).Url.AbsolutePath);
            // A second opening of survey 2 is refused after the hand-in.
            StringAssert.Contains(t.Get("/Exam/my/Doing.aspx?activeid=2").Html, "您已经参加过考试");
        }
    }
}
