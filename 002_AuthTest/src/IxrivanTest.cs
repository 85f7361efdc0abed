/*
 * Drives the Ixrivan example application purely through form postbacks, reading ids, scores and
 * answer marks out of the returned HTML with regular expressions. Static helpers add categories,
 * questions, papers and flows, each returning the new record's id, and Exam chains them into one
 * complete exam. Flow gives every new exam a lower order value from the shared static counter, so
 * a student who signs in next is given the most recently built exam. The tests therefore build
 * their exam immediately before signing in a student. Graded submissions are also checked against
 * the XML result files the application writes.
 */
using static AuthTest.ExamSite;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The Ixrivan exam engine through its example application (/Ixrivan/): a teacher keeps courses and
    /// categories, questions of the five kinds, papers with a fixed and a random section, and exams; students take
    /// the first open exam, are graded and see the review; the teacher reads the scores.</summary>
    [TestClass]
    public class IxrivanTest
    {
        const string Root = "/Ixrivan/";
        static int order; // each exam made comes before the earlier ones, so the next student takes it

        static Browser Teacher(string user = "teacher")
        {
            var b = new Browser();
            // The teacher account signs in with its own name as the password.
            var page = b.PostBack(b.Get(Root + "Default.aspx"), F("user", user, "psw", user, "teacher", "教师登录"));
            // Landing anywhere but Teacher.aspx means the sign-in failed.
            StringAssert.EndsWith(page.Url.AbsolutePath, "/Teacher.aspx");
            return b;
        }

        /// <summary>
        /// This is the folder in the repository where submitted answers appear as XML files.
        /// </summary>
        static readonly string Results = Path.Combine(TestEnv.RepoRoot, "001_Exam", "IxrivanExample", "ResultBak");

        /// <summary>
        /// Students sign in by name alone, and the page returned is the exam to take.
        /// </summary>
        static WebPage Student(Browser b, string user) => b.PostBack(b.Get(Root + "Default.aspx"), F("user", user, "student", "考生登录"));

        static WebPage Post(Browser b, string page, Dictionary<string, string> fields) => b.PostBack(b.Get(Root + page), fields);

        /// <summary>
        /// Row picks the row containing &gt;title&lt;, so the title must fill a whole cell, and the
        /// first &lt;td&gt;digits&lt;/td&gt; cell is taken as the id. For a row
        /// &lt;td&gt;17&lt;/td&gt;&lt;td&gt;T&lt;/td&gt;, 17 is returned; with no such cell,
        /// int.Parse throws on the empty group.
        /// </summary>
        static int Id(WebPage p, string title) => int.Parse(Regex.Match(Row(p, ">" + title + "<"), @"<td>(\d+)</td>").Groups[1].Value);

        /// <summary>A page's part for one question (its block runs to the next question's).</summary>
        static string Block(string html, int question) =>
            Regex.Match(html, @"id=""q" + question + @""".*?(?=<div class=""question|</form>|</body>)", RegexOptions.Singleline).Value;

        /// <summary>The value of the option with the given text of a choice question.</summary>
        static string Option(string html, int question, string text) =>
            Regex.Match(html, @"name=""(?:only|multi)" + question + @""" value=""(\d+)""[^>]*/>&nbsp;</td><td[^>]*><label[^>]*>" + Regex.Escape(text) + "<").Groups[1].Value;

        /// <summary>
        /// The list shown after the insert holds the new category, whose id Id reads by title.
        /// </summary>
        static int Category(Browser b, string title) => Id(Post(b, "Teacher.aspx?obj=category", F("_title", title, "insert", "添加")), title);

        static int Question(Browser b, int field, string title, int category, string rate = "50", params string[] more)
        {
            var f = F(more);
            // These are set after the extra pairs, so they win over any field of the same name.
            // field is the kind of question: Exam uses 1 for blanks, 2 for single choice, 3 for
            // multiple choice, 4 for true-or-false and 5 for essay, matching the fill, only,
            // multi, tof and subject answer names.
            f["_field"] = field.ToString(); f["_title"] = title; f["_categoryID"] = category.ToString(); f["_baseRate"] = rate; f["insert"] = "添加";
            var p = Post(b, "Question.aspx", f);
            // The new question is taken to be the one with the highest q id on the list; Max
            // throws if the list has none.
            return Regex.Matches(p.Html, @"<div class=""question"" id=""q(\d+)""").Max(m => int.Parse(m.Groups[1].Value));
        }

        static int Paper(Browser b, string title, params (string Title, string Field, string Weight, string Questions, string Random)[] sections)
        {
            var p = Post(b, "Paper.aspx", F("_title", title, "insert", "添加"));
            // After the insert, the page URL carries the paper's id in its query; for example,
            // ?id=42 yields 42.
            int id = int.Parse(Regex.Match(p.Url.Query, @"id=(\d+)").Groups[1].Value);
            foreach (var s in sections)
            {
                var f = F("_title", s.Title, "_field", s.Field, "_weight", s.Weight, "insert", "添加");
                // A section either lists fixed question ids or is random, with Random given as
                // category#count. For example, "12#1" posts category12=1, which draws one question
                // from category 12.
                if (s.Questions != null) f["question"] = s.Questions; else { f["_israndom"] = "on"; f["category" + s.Random.Split('#')[0]] = s.Random.Split('#')[1]; }
                Post(b, "Paper.aspx?id=" + id, f);
            }
            return id;
        }

        /// <summary>
        /// --order gives -1 for the first flow and -2 for the next, so each new flow sorts ahead of
        /// every earlier one in this run.
        /// </summary>
        static int Flow(Browser b, string title, string papers) =>
            Id(Post(b, "Flow.aspx", F("_title", title, "_xorder", (--order).ToString(), "paper", papers, "insert", "添加")), title);

        /// <summary>An exam of one question of each kind (fixed section, weight 10) and one drawn from a category of one
        /// single-choice question (random section, weight 5).</summary>
        class Exam
        {
            /// <summary>
            /// One Unique suffix marks every title of this exam, so the tests can find its rows.
            /// </summary>
            public string Stamp = Unique(""), Title;
            public int Only, Multi, Fill, TrueFalse, Essay, Drawn, Pool, Paper, Flow;
            public Exam(Browser b)
            {
                int category = Category(b, "分类" + Stamp);
                // The drawn question is the only one in Pool, so the random section must pick it.
                Pool = Category(b, "题库" + Stamp);
                Only = Question(b, 2, "单选" + Stamp, category, "50", "option1", "甲", "option2", "乙", "option3", "丙", "correct", "2");
                Multi = Question(b, 3, "多选" + Stamp, category, "50", "option1", "子", "option2", "丑", "option3", "寅", "correct", "1,3");
                // Each [answer]…[/answer] makes a blank, whose right answers are 4 and 6
                // respectively.
                Fill = Question(b, 1, "2+2=[answer]4[/answer], 3+3=[answer]6[/answer]" + Stamp, category);
                TrueFalse = Question(b, 4, "判断" + Stamp, category, "50", "answer", "False");
                Essay = Question(b, 5, "问答" + Stamp, category);
                Drawn = Question(b, 2, "抽题" + Stamp, Pool, "50", "option1", "对", "option2", "错", "correct", "1");
                Title = "试卷" + Stamp;
                // The fixed section holds the five questions at weight 10, and the random section
                // draws one question from Pool at weight 5; both use field 2.
                Paper = IxrivanTest.Paper(b, Title, ("固定" + Stamp, "2", "10", string.Join(",", Only, Multi, Fill, TrueFalse, Essay), null), ("随机" + Stamp, "2", "5", null, Pool + "#1"));
                Flow = IxrivanTest.Flow(b, "考试" + Stamp, Paper.ToString());
            }
        }

        [TestMethod]
        public void TeacherSignsInWithThePassword()
        {
            var b = new Browser();
            // A wrong password must fail and, as the following Teacher.aspx request shows, leave
            // no signed-in session.
            var page = b.PostBack(b.Get(Root + "Default.aspx"), F("user", "teacher", "psw", "wrong", "teacher", "教师登录"));
            StringAssert.Contains(page.Html, "用户名或密码错误");
            page = b.Get(Root + "Teacher.aspx");
            StringAssert.Contains(page.Html, "超时，请重新登录");
            // No table means the teacher's course list was not rendered.
            Assert.IsFalse(page.Html.Contains("<table"));
            StringAssert.Contains(Student(b, "nobody").Html, "没有这个考生");
            // The right password still works after the failed attempt.
            Teacher();
        }

        [TestMethod]
        public void CoursesAreAddedChangedDeletedAndListedForTheirTeacherOnly()
        {
            string s = Unique("");
            var b = Teacher();
            var page = Post(b, "Teacher.aspx", F("_title", "代数" + s, "insert", "添加"));
            int algebra = Id(page, "代数" + s);
            page = Post(b, "Teacher.aspx", F("_title", "几何" + s, "insert", "添加"));
            string geometry = Id(page, "几何" + s).ToString();
            // geometry is deleted here, and its id is then used for a new paper below.
            page = Post(b, "Teacher.aspx", F("id", geometry, "delete", "删除"));
            // A paper of the deleted course still opens.
            StringAssert.Contains(Post(b, "Paper.aspx", F("_title", "卷" + s, "_courseid", geometry, "insert", "添加")).Html, @"<h3 id=""title"">卷" + s + "</h3>");
            // algebra is renamed and its order set to 3, which its row then shows as a cell.
            page = Post(b, "Teacher.aspx", F("id", algebra.ToString(), "_title", "线性代数" + s, "_xorder", "3", "update", "修改"));
            StringAssert.Contains(Row(page, "线性代数" + s), "<td>3</td>");
            Assert.IsFalse(page.Html.Contains("几何" + s));
            // teacher2's course list holds nothing stamped by this run.
            Assert.IsFalse(Teacher("teacher2").Get(Root + "Teacher.aspx").Html.Contains(s));
        }

        [TestMethod]
        public void QuestionsOfEachKindKeepTheirAnswers()
        {
            var b = Teacher();
            var e = new Exam(b);
            var html = b.Get(Root + "Question.aspx").Html;
            // Question.aspx shows each answer as checked inputs: one for the single choice, two
            // for the multiple choice, the blanks' values in order, and False for true-or-false.
            Assert.AreEqual(1, Regex.Matches(Block(html, e.Only), "checked").Count);
            StringAssert.Contains(Block(html, e.Only), @"value=""" + Option(html, e.Only, "乙") + @""" checked");
            StringAssert.Contains(Block(html, e.Multi), @"value=""" + Option(html, e.Multi, "子") + @""" checked");
            StringAssert.Contains(Block(html, e.Multi), @"value=""" + Option(html, e.Multi, "寅") + @""" checked");
            Assert.AreEqual(2, Regex.Matches(Block(html, e.Multi), "checked").Count);
            StringAssert.Matches(Block(html, e.Fill), new Regex(@"value=""4"".*value=""6""", RegexOptions.Singleline));
            StringAssert.Contains(Block(html, e.TrueFalse), @"value=""False"" checked");
            StringAssert.Contains(Block(html, e.Essay), "<textarea");
        }

        [TestMethod]
        public void PaperHoldsAFixedAndARandomSectionAndTheFlowItsPaper()
        {
            var b = Teacher();
            var e = new Exam(b);
            var page = b.Get(Root + "Paper.aspx?id=" + e.Paper);
            StringAssert.Contains(Row(page, "固定" + e.Stamp), "固定</td><td>" + string.Join(",", e.Only, e.Multi, e.Fill, e.TrueFalse, e.Essay) + "<");
            // The random section's row shows the pool and count as Pool#1.
            StringAssert.Matches(Row(page, "随机" + e.Stamp), new Regex(@"随机</td><td>[^<]*\b" + e.Pool + "#1</td>"));
            // The flow is listed as 开放 with one paper, which is this exam's paper.
            StringAssert.Contains(Row(b.Get(Root + "Flow.aspx"), "考试" + e.Stamp), "<td>开放</td><td>1</td><td>" + e.Title + " </td>");
        }

        /// <summary>
        /// Removing the answer option lists means two renderings are compared only by their
        /// questions.
        /// </summary>
        static string WithoutOptions(WebPage p) => Regex.Replace(p.Html, @"<ul class=""answerlist"">.*?</ul>", "", RegexOptions.Singleline);

        [TestMethod]
        public void StudentGetsTheFlowsPaperDrawnAndKeepsIt()
        {
            var e = new Exam(Teacher());
            var page = Student(new Browser(), "student");
            StringAssert.Contains(page.Html, "考试" + e.Stamp);
            // The student's page must have inputs for every fixed question and for the drawn one.
            foreach (var name in new[] { "only" + e.Only, "multi" + e.Multi, "fill" + e.Fill, "tof" + e.TrueFalse, "subject" + e.Essay, "only" + e.Drawn })
                StringAssert.Contains(page.Html, @"name=""" + name + @"""");
            // The fill question has two blanks, hence two inputs with the same name.
            Assert.AreEqual(2, Regex.Matches(page.Html, @"name=""fill" + e.Fill + @"""").Count);
            // A second sign-in yields the same questions, so the drawn question is kept rather
            // than drawn again.
            Assert.AreEqual(WithoutOptions(page), WithoutOptions(Student(new Browser(), "student")));
        }

        /// <summary>Right answers to every question, or wrong ones (the essay left empty), and the submit button.</summary>
        static Dictionary<string, string> Answers(Exam e, string html, bool right) => right
            ? F("only" + e.Only, Option(html, e.Only, "乙"), "multi" + e.Multi, Option(html, e.Multi, "子") + "," + Option(html, e.Multi, "寅"),
                "fill" + e.Fill, "4,6", "tof" + e.TrueFalse, "False", "subject" + e.Essay, "答", "only" + e.Drawn, Option(html, e.Drawn, "对"), "submit", "交卷")
            : F("only" + e.Only, Option(html, e.Only, "甲"), "multi" + e.Multi, Option(html, e.Multi, "子"),
                "fill" + e.Fill, "5,6", "tof" + e.TrueFalse, "True", "subject" + e.Essay, "", "only" + e.Drawn, Option(html, e.Drawn, "错"), "submit", "交卷");

        static string Score(WebPage p) => Regex.Match(p.Html, @"id=""score"">([^<]*)<").Groups[1].Value;

        [TestMethod]
        public void AnswersOfEachKindAreGradedSubmittedAndReviewed()
        {
            var e = new Exam(Teacher());
            // Files already in the folder are recorded, so only this run's two submissions are
            // counted below.
            var earlier = Directory.GetFiles(Results); // of earlier runs, whose exams had the same ids
            var b = new Browser();
            var page = Student(b, "student");
            // Every answer is right here; the essay gets text but is left out of the red-mark
            // checks below.
            page = b.PostBack(page, Answers(e, page.Html, true));
            Assert.AreEqual("13.00", Score(page));
            foreach (var q in new[] { e.Only, e.Multi, e.Fill, e.TrueFalse, e.Drawn })
                Assert.IsFalse(Block(page.Html, q).Contains("color:red"), "question " + q);
            b = new Browser();
            page = Student(b, "student2");
            // student2's wrong answers must score 0.00 and leave every automatically graded
            // question marked red.
            page = b.PostBack(page, Answers(e, page.Html, false));
            Assert.AreEqual("0.00", Score(page));
            foreach (var q in new[] { e.Only, e.Multi, e.Fill, e.TrueFalse, e.Drawn })
                StringAssert.Contains(Block(page.Html, q), "color:red", "question " + q);
            // Result file names contain _flow_paper_, and Except drops the files that existed
            // before this test.
            var saved = Directory.GetFiles(Results, "*_" + e.Flow + "_" + e.Paper + "_*.xml").Except(earlier).ToList();
            Assert.AreEqual(2, saved.Count);
            // One saved file records the blanks' answers 4 and 6.
            Assert.IsTrue(saved.Any(f => Regex.IsMatch(File.ReadAllText(f), @"<A>4</A>\s*<A>6</A>")));
        }

        /// <summary>A blank's answer counts in any case and with spaces after the commas; the review shows each of two
        /// blanks of the same answer on its own, and a true-or-false question left unanswered, marked wrong.</summary>
        [TestMethod]
        public void BlanksIgnoreCaseAndTheReviewShowsEachBlankAndAnUnansweredQuestion()
        {
            var t = Teacher();
            string s = Unique("");
            int category = Category(t, "分类" + s);
            // Both blanks of this question have the same answer, Ab.
            int fill = Question(t, 1, "[answer]Ab[/answer]=[answer]Ab[/answer]" + s, category);
            int tof = Question(t, 4, "判断" + s, category, "50", "answer", "True");
            Flow(t, "考" + s, Paper(t, "卷" + s, ("填空" + s, "1", "10", fill.ToString(), null), ("判断" + s, "4", "10", tof.ToString(), null)).ToString());
            var b = new Browser();
            var page = Student(b, "student");
            // Upper-case AB and a space before ab still count as right for both blanks; with the
            // true-or-false answer also right, this gives 20.00 from two sections of weight 10.
            page = b.PostBack(page, F("fill" + fill, "AB, ab", "tof" + tof, "True", "submit", "交卷"));
            Assert.AreEqual("20.00", Score(page));
            b = new Browser();
            page = Student(b, "student2");
            // One blank right, one wrong and no true-or-false answer still gives 0.00, so a partly
            // right fill question earns nothing.
            page = b.PostBack(page, F("fill" + fill, "ab,x", "tof" + tof, null, "submit", "交卷"));
            Assert.AreEqual("0.00", Score(page));
            // Each blank is rendered on its own: an ab value, then a red mark, then a second ab
            // value.
            StringAssert.Matches(Block(page.Html, fill), new Regex(@"value=""ab"" class.*color:red;.*value=""ab""", RegexOptions.Singleline));
            // The unanswered question still appears in the review.
            StringAssert.Contains(Block(page.Html, tof), "判断" + s);
        }

        [TestMethod]
        public void ExamOfTwoPapersGoesOnToTheSecondThenReviews()
        {
            var t = Teacher();
            var e = new Exam(t);
            // The second paper is a single true-or-false question at weight 10.
            int second = Paper(t, "第二卷" + e.Stamp, ("第二节" + e.Stamp, "4", "10", e.TrueFalse.ToString(), null));
            // The flow takes both papers in order as a comma-separated list.
            Flow(t, "两卷" + e.Stamp, e.Paper + "," + second);
            var b = new Browser();
            var page = Student(b, "student");
            StringAssert.Contains(page.Html, "两卷" + e.Stamp);
            page = b.PostBack(page, Answers(e, page.Html, true));
            Assert.AreEqual("", Score(page), "no review before the last paper");
            // The second paper is served after the first one is submitted.
            StringAssert.Contains(page.Html, "第二节" + e.Stamp);
            page = b.PostBack(page, F("tof" + e.TrueFalse, "False", "submit", "交卷"));
            Assert.AreEqual("10.00", Score(page));
        }

        [TestMethod]
        public void ScoreListShowsTheTeachersExamsOnly()
        {
            var teacher = Teacher();
            var e = new Exam(teacher);
            var b = new Browser();
            var page = Student(b, "student");
            b.PostBack(page, Answers(e, page.Html, true));
            // The teacher's score list shows the student's 13.00 for this exam.
            StringAssert.Contains(Row(teacher.Get(Root + "Scores.aspx"), e.Title), "<td>13.00</td>");
            Assert.IsFalse(Teacher("teacher2").Get(Root + "Scores.aspx").Html.Contains(e.Title));
        }

        /// <summary>The random section draws against the paper's target rate (60): after an easy fixed question it draws
        /// one below the target, after a hard one one at or above it.</summary>
        [TestMethod]
        public void RandomSectionBalancesTheFixedQuestionsDifficulty()
        {
            var b = Teacher();
            string s = Unique("");
            // The random pool holds questions rated 90 and 30, while the fixed questions come from
            // another category.
            int pool = Category(b, "难度" + s), other = Category(b, "其他" + s);
            Question(b, 2, "易题" + s, pool, "90", "option1", "对", "correct", "1");
            Question(b, 2, "难题" + s, pool, "30", "option1", "对", "correct", "1");
            int easy = Question(b, 4, "送分" + s, other, "90", "answer", "True"), hard = Question(b, 4, "压轴" + s, other, "20", "answer", "True");
            // With the easy fixed question (90), the question rated 30 must be drawn and not the
            // one rated 90; with the hard fixed question (20), the reverse.
            foreach (var (fixedQuestion, drawn, left) in new[] { (easy, "难题", "易题"), (hard, "易题", "难题") })
            {
                int paper = Paper(b, "卷" + s, ("固定", "4", "10", fixedQuestion.ToString(), null), ("随机", "2", "10", null, pool + "#1"));
                // Each pass makes a new flow, which goes first, so the student below is given it.
                Flow(b, "考" + fixedQuestion + s, paper.ToString());
                var html = Student(new Browser(), "student").Html;
                StringAssert.Contains(html, drawn + s);
                Assert.IsFalse(html.Contains(left + s));
            }
        }
    }
}
