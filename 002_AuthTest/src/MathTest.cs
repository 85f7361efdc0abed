/*
 * Integration tests that drive the math question bank, the course list, the paper list and the
 * helpdesk survey exam over HTTP, then check the HTML, text or JSON that comes back. Each test
 * uses its own Browser, signed in through ExamSite.NewSignIn as teacher or student2. ASP.NET
 * postbacks are replayed by pulling __doPostBack targets and field names out of the markup with
 * regular expressions. Records a test creates get names from ExamSite.Unique, and several tests
 * delete what they made at the end. The assertions also depend on seeded rows: course 数学,
 * questions 1 and 2, tree nodes 函数 and 一次函数, paper 1 and users 3 and 4.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The math question bank and papers (math/), and the survey-style exam of helpdesk/helpdesk/Pages.</summary>
    [TestClass]
    public class MathTest
    {
        /// <summary>
        /// Returns a new browser signed in as teacher; the caller owns it and disposes it with
        /// using.
        /// </summary>
        static Browser Teacher()
        {
            var b = new Browser();
            ExamSite.NewSignIn(b, "teacher", ExamSite.NewPwd);
            return b;
        }

        /// <summary>
        /// GETs the url and parses the body as a JSON array; the parse throws if the body is not
        /// valid JSON or its root is not an array.
        /// </summary>
        static JsonElement[] Json(Browser b, string url) => JsonDocument.Parse(b.Get(url).Html).RootElement.EnumerateArray().ToArray();

        /// <summary>The postback target of the link button (by id) in the row that shows the text.</summary>
        static string RowLink(WebPage p, string text, string id) =>
            Regex.Match(ExamSite.Row(p, text), @"__doPostBack\(&#39;([^&]*" + id + ")&#39;").Groups[1].Value;

        /// <summary>
        /// Adds a course under a unique name, renames it through the grid's edit row, then deletes
        /// it through the row's delete link.
        /// </summary>
        [TestMethod]
        public void CoursesAddEditDelete()
        {
            using var b = Teacher();
            const string url = "/math/math/MyCourse.aspx";
            string name = ExamSite.Unique("课程");
            var page = b.Get(url);
            b.PostBack(page, new Dictionary<string, string> { ["txt_catname"] = name, ["btn_save"] = "添加" });
            // The list is fetched again so the row links are read from markup that already holds
            // the new course.
            page = b.Get(url);
            page = b.PostBack(page, null, RowLink(page, name, "lb_edit"));
            // The edit box's posted name carries the grid's naming prefix, so it is read from the
            // markup rather than written by hand.
            string box = Regex.Match(page.Html, @"name=""([^""]*txt_coursename)""").Groups[1].Value;
            // Only one row is in edit mode, so the first lb_update target on the page belongs to
            // it.
            b.PostBack(page, new Dictionary<string, string> { [box] = name + "改" }, Regex.Match(page.Html, @"__doPostBack\(&#39;([^&]*lb_update)&#39;").Groups[1].Value);
            page = b.Get(url);
            ExamSite.Row(page, name + "改");
            b.PostBack(page, null, RowLink(page, name + "改", "lb_del"));
            // The original name is a prefix of the renamed one, so its absence shows the renamed
            // row is gone as well.
            Assert.IsFalse(b.Get(url).Html.Contains(name));
        }

        /// <summary>
        /// Checks paging: the list is expected to show ten per page, newest first.
        /// </summary>
        [TestMethod]
        public void CoursesPage()
        {
            using var b = Teacher();
            const string url = "/math/math/MyCourse.aspx";
            string name = ExamSite.Unique("课程");
            // Each insert posts back from a freshly fetched page so the form carries that page's
            // current state.
            for (int i = 0; i < 10; i++) b.PostBack(b.Get(url), new Dictionary<string, string> { ["txt_catname"] = name + "-" + i, ["btn_save"] = "添加" });
            var page = b.Get(url);
            // Ten new courses fill the first page, so the oldest of them (-0) still shows there
            // and the seeded 数学 row is pushed off it.
            Assert.IsTrue(page.Html.Contains(name + "-0") && !page.Html.Contains("<td>数学</td>"), "the ten newest on the first page");
            // The pager's Next link is found by its empty argument ('') just before the ">Next<"
            // text.
            page = b.PostBack(page, null, Regex.Match(page.Html, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">Next<").Groups[1].Value);
            Assert.IsTrue(page.Html.Contains("<td>数学</td>") && !page.Html.Contains(name), "the oldest on the second page");
        }

        /// <summary>
        /// Exercises main_data.aspx (list, count, type, path and key filters), the category tree,
        /// the batch detail call and the click counter on detail.aspx.
        /// </summary>
        [TestMethod]
        public void QuestionListFiltersPagingTreeAndDetail()
        {
            using var b = Teacher();
            var all = Json(b, "/math/math/main_data.aspx?pageIndex=1");
            // The count equals the length of page one only while the whole bank fits on a single
            // page; page two is then empty.
            Assert.AreEqual(b.Get("/math/math/main_data.aspx?t=count&pageIndex=1").Html, all.Length.ToString(), "fewer than a page of questions");
            Assert.AreEqual(1, all[0].GetProperty("Indexs").GetInt64());
            Assert.AreEqual(0, Json(b, "/math/math/main_data.aspx?pageIndex=2").Length, "past the last page");
            var single = Json(b, "/math/math/main_data.aspx?pageIndex=1&qtype=" + Uri.EscapeDataString("单选题"));
            Assert.IsTrue(single.Length > 0 && single.All(r => r.GetProperty("typesname").GetString() == "单选题"));

            var tree = Json(b, "/math/math/nav_lay.aspx?types=" + Uri.EscapeDataString("数学"));
            Assert.IsTrue(tree.Any(c => c.GetProperty("title").GetString() == "一次函数"));
            // Single throws unless exactly one node is titled 函数; its id is then used as the path
            // filter.
            int top = tree.Single(c => c.GetProperty("title").GetString() == "函数").GetProperty("id").GetInt32();
            // Filtering by path counts the node and everything beneath it; the seed puts exactly
            // one question there.
            Assert.AreEqual("1", b.Get("/math/math/main_data.aspx?t=count&pageIndex=1&path=" + top).Html, "the questions under 函数 and its children");
            var under = Json(b, "/math/math/main_data.aspx?pageIndex=1&path=" + top);
            Assert.AreEqual(1, under.Single().GetProperty("id").GetInt32());

            Assert.AreEqual(2, Json(b, "/math/math/ajax/Ticket_Detail.aspx?ids=(1,2)").Length);
            // An id list with text after a semicolon comes back as an empty array instead of rows.
            Assert.AreEqual("[]", b.Get("/math/math/ajax/Ticket_Detail.aspx?ids=1;drop").Html);

            // The click count of question 1 is read before viewing it, so the check holds whatever
            // its starting value.
            int clicks = Json(b, "/math/math/main_data.aspx?pageIndex=1&key=1")[0].GetProperty("click").GetInt32();
            var detail = b.Get("/math/math/detail.aspx?id=1");
            StringAssert.Contains(detail.Html, "1+1=?");
            StringAssert.Contains(detail.Html, "B. 2");
            Assert.AreEqual(clicks + 1, Json(b, "/math/math/main_data.aspx?pageIndex=1&key=1")[0].GetProperty("click").GetInt32());
        }

        /// <summary>
        /// Copies paper 1, unpublishes the copy, turns on shuffling, adds two candidates, removes
        /// one, then deletes the copy.
        /// </summary>
        [TestMethod]
        public void PapersCopyPublishShuffleRemoveCandidateDelete()
        {
            using var b = Teacher();
            const string url = "/math/math/paper_lists.aspx";
            // The first row's id is read before copying, so a newly listed copy must have a
            // greater id.
            int last = int.Parse(Regex.Match(b.Get(url).Html, @"<tr><td>(\d+)</td>").Groups[1].Value);
            b.Get(url + "?t=fz&activeid=1");
            // The first row named 数学测验 and owned by teacher is taken as the copy.
            string copy = Regex.Match(b.Get(url).Html, @"<tr><td>(\d+)</td><td>数学测验</td><td>teacher</td>").Groups[1].Value;
            Assert.IsTrue(int.Parse(copy) > last);
            // A total of 10 on the score list shows that the questions came across with the copy.
            StringAssert.Matches(b.Get("/Exam/Exam/score_list.aspx?activeid=" + copy).Text, new Regex(@"试卷总分：\s*10\s"), "the copy has the questions");

            b.Get(url + "?t=setispublish&ispublish=0&id=" + copy);
            b.Get(url + "?t=daluan&isdaluan=1&id=" + copy);
            string row = ExamSite.Row(b.Get(url), "<td>" + copy + "</td>");
            StringAssert.Contains(row, "请启用");
            StringAssert.Contains(row, ">是<");

            // Users 3 and 4 (张三 and 李四) become candidates, and only user 4 is then removed.
            foreach (int uid in new[] { 3, 4 }) b.Get("/Exam/Exam/ajax/addpaperuser.aspx?t=single&sid=" + copy + "&uid=" + uid);
            b.Get(url + "?t=del_user&uid=4&sid=" + copy);
            var candidates = b.Get("/Exam/Exam/exam_users_by_sid.aspx?sid=" + copy).Text;
            Assert.IsTrue(candidates.Contains("张三") && !candidates.Contains("李四"), "the removed candidate alone is gone");
            b.Get(url + "?t=del&activeid=" + copy);
            Assert.IsFalse(b.Get(url).Html.Contains("<td>" + copy + "</td>"));
        }

        /// <summary>
        /// Creates a fill-in question, copies it, adds it to course 1 and removes it from there,
        /// then deletes it.
        /// </summary>
        [TestMethod]
        public void CourseQuestionCopyAddToCourseRemoveAndDelete()
        {
            using var b = Teacher();
            string subject = ExamSite.Unique("题目");
            string id = b.Get("/Exam/tech/ajax/_new.aspx?t=blank&types=TextBox&typesname=" + Uri.EscapeDataString("填空题") + "&subject=" + subject + "&answer=9&points=2&coursename=" + Uri.EscapeDataString("数学")).Html.Trim();
            // The returned id text is parsed as a decimal and truncated to an int.
            int n = (int)decimal.Parse(id);
            b.Get("/math/Api/Del.aspx?t=copy&id=" + n);
            // The copy is looked for at the next id (n + 1), which holds only if no other question
            // is created between the two calls.
            StringAssert.Contains(b.Get("/Exam/Admin/ajax/quest_edit_data.aspx?id=" + (n + 1)).Html, subject, "the copy");
            Assert.AreEqual(HttpStatusCode.OK, b.Get("/math/Api/Del.aspx?t=addtocourse&cid=1&pid=" + n).Status);
            Assert.AreEqual(HttpStatusCode.OK, b.Get("/math/Api/Del.aspx?t=remove&cid=1&id=" + n).Status);
            // Without cid the call must fail, so any status other than 200 passes.
            Assert.AreNotEqual(HttpStatusCode.OK, b.Get("/math/Api/Del.aspx?t=addtocourse&pid=" + n).Status, "a course is needed");
            b.Get("/math/Api/Del.aspx?t=del&id=" + n);
            Assert.IsFalse(b.Get("/Exam/Admin/ajax/quest_edit_data.aspx?id=" + n).Html.Contains(subject));
        }

        /// <summary>
        /// Runs as student2 on the helpdesk survey page for paper 2, then paper 1.
        /// </summary>
        [TestMethod]
        public void SurveyAnswersStoredThenScorePage()
        {
            using var b = new Browser();
            ExamSite.NewSignIn(b, "student2", ExamSite.NewPwd);
            const string url = "/helpdesk/helpdesk/Pages.aspx?activeid=2";
            var page = b.Get(url);
            // The hand-in button is present and enabled only while student2 has not yet taken
            // paper 2.
            Assert.IsTrue(page.Html.Contains("name=\"Button1\"") && !page.Html.Contains("disabled=\"disabled\""));
            page = b.PostBack(page, new Dictionary<string, string> { ["Button1"] = "交卷" });
            StringAssert.Contains(page.Url.AbsolutePath, "/helpdesk/helpdesk/auto_setscore.aspx");
            StringAssert.Contains(page.Html, "交卷成功");
            StringAssert.Matches(page.Text, new Regex(@"客观题得分：\s*0\s"), "nothing answered scores 0");
            // A second visit is refused once the blank hand-in has been stored.
            StringAssert.Contains(b.Get(url).Html, "您已经参加过考试", "the stored answer counts against the one attempt");
            // the score page scores what was handed in
            page = b.PostBack(b.Get("/helpdesk/helpdesk/Pages.aspx?activeid=1"), new Dictionary<string, string> { ["ctrl1"] = "B", ["Button1"] = "交卷" });
            // On paper 1, answer B to question 1 is worth 2 points.
            StringAssert.Matches(page.Text, new Regex(@"客观题得分：\s*2\s"));
        }
    }
}
