/*
 * Drives the staff screens of the newer exam site through Browser sessions signed in with
 * NewSignIn. Each test checks one feature by the HTML or JSON the site returns. Helpers sign in
 * staff, press buttons by server id, read selected options, and poll pages while a web.config
 * write restarts the application (Settled, which ContactsSyncTest also uses). Tests that change
 * shared files or settings put them back in finally. Papers, questions and candidates get names
 * from Unique. Student sessions check that staff-only endpoints refuse them.
 */
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Text.Json;
using System.Text.RegularExpressions;
using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>The staff screens of the newer exam generation (Exam/Admin, Exam/tech), from the sign-in at /Worklog/login.aspx.</summary>
    [TestClass]
    public class ExamAdminTest
    {
        /// <summary>
        /// The caller owns and disposes the returned Browser.
        /// </summary>
        static Browser Staff(string user = "teacher")
        {
            var b = new Browser();
            NewSignIn(b, user, NewPwd);
            return b;
        }

        static WebPage Post(Browser b, string path, Dictionary<string, string> fields) => NewExamTest.Post(b, path, fields);

        // Presses the button with the given server id, with the other fields given as server id, value pairs.
        static WebPage Press(Browser b, WebPage page, string button, string text, params string[] kv)
        {
            // Each server id is looked up in the page, so an id missing from the form throws
            // AssertFailedException before anything is posted.
            var f = new Dictionary<string, string> { [Browser.Name(page, button)] = text };
            // kv alternates id and value and must have an even length. For example, Press(b, page,
            // "btn_save", "保存", "ddl_mul", "1") posts the prefixed btn_save name with 保存 and the
            // prefixed ddl_mul name with 1.
            for (int i = 0; i < kv.Length; i += 2) f[Browser.Name(page, kv[i])] = kv[i + 1];
            return b.PostBack(page, f);
        }

        /// <summary>
        /// First throws if no option is marked selected.
        /// </summary>
        static string Selected(WebPage page, string id) => page.SelectOptions(id).First(o => o.Selected).Value;

        [TestMethod]
        public void AdminHome()
        {
            using var b = Staff("manager");
            var page = b.Get("/Exam/Admin/Default.aspx");
            Assert.AreEqual(HttpStatusCode.OK, page.Status);
            // The Default link must be the active menu item.
            StringAssert.Contains(page.Html, "class=\"layui-this\"><a href=\"/Exam/Admin/Default.aspx\"");
            StringAssert.Contains(page.Html, "class=\"copyright\"");

            using var anon = new Browser();
            // An anonymous visit ends, after the redirect is followed, on the sign-in page.
            var signIn = anon.Get("/Exam/Admin/Default.aspx");
            Assert.AreEqual("/Worklog/login.aspx", signIn.Url.AbsolutePath);
            Assert.AreEqual(HttpStatusCode.OK, signIn.Status);
        }

        // A page once the site answers it again (writing web.config restarts the application).
        internal static WebPage Settled(Browser b, string path, Func<WebPage, bool> done)
        {
            // Waits a second before each try. Because && binds tighter than ||, done is only asked
            // about OK pages. After 91 tries the last page is returned whatever it shows, and the
            // caller's assertion reports it.
            for (int i = 0; ; i++)
            {
                Thread.Sleep(1000);
                var page = b.Get(path);
                if (page.Status == HttpStatusCode.OK && done(page) || i == 90) return page;
            }
        }

        [TestMethod]
        public void Settings()
        {
            // The source list file, whose bytes are written back in finally.
            string file = Path.Combine(TestEnv.RepoRoot, "001_Exam", "src", "App_Data", "source_cz.txt");
            byte[] sources = File.ReadAllBytes(file);
            using var b = Staff();
            var page = b.Get("/Exam/Admin/Exam_Setting.aspx");
            // other is the value the switch is moved to: "1" becomes "0", and anything else
            // becomes "1".
            string mul = Selected(page, "ddl_mul"), other = mul == "1" ? "0" : "1";
            // The text area's content without the line breaks that follow <textarea> in the
            // markup.
            string src = page.FormFields()[Browser.Name(page, "txt_source")].TrimStart('\r', '\n');
            // the data page is for staff: signed in again where writing web.config (a restart) ended the session
            WebPage Data(string query, Func<WebPage, bool> done) => Settled(b, "/Exam/Admin/Exam_Setting.2.aspx" + query, p =>
            {
                // When the restart ended the session, the visit lands on NewLogon. The helper
                // signs in again and reports not done, so polling goes on.
                if (p.Url.AbsolutePath != NewLogon) return done(p);
                NewSignIn(b, "teacher", NewPwd);
                return false;
            });
            try
            {
                // a student cannot switch it, and staff switch it only to a value the page offers
                using (var s = Staff("student1"))
                    Assert.AreEqual(NewLogon, s.Get("/Exam/Admin/Exam_Setting.2.aspx?t=setting&value=" + other).Url.AbsolutePath);
                // Value 2 is not offered on the page, so web.config must keep the old value, as
                // the next assertion checks.
                b.Get("/Exam/Admin/Exam_Setting.2.aspx?t=setting&value=2");
                StringAssert.Contains(File.ReadAllText(Path.Combine(TestEnv.RepoRoot, "001_Exam", "src", "web.config")), "key=\"multi_sub_answer_type\" value=\"" + mul + "\"");
                // Saves the other switch value and appends 竞赛题 to the sources as a line of its
                // own.
                StringAssert.Contains(Press(b, page, "btn_save", "保存", "ddl_mul", other, "txt_source", src.TrimEnd() + "\n竞赛题\n").Html, "更新成功");
                // Once the site has settled, the question picker's source list must end with the
                // new entry.
                StringAssert.Contains(Settled(b, "/Exam/tech/Pop_question.aspx?activeid=1", p => p.Html.Contains("竞赛题")).SelectOptions("ddl_source").Last().Text, "竞赛题");
                // The radio with the other value must show as checked on the data page.
                string on = "value=\"" + other + "\" checked=\"checked\"";
                StringAssert.Contains(Data("", p => p.Html.Contains(on)).Html, on);
                // The switch decides the objective score: a right subset of a multiple choice earns half (1) or nothing (0).
                using (var s = Staff("student2"))
                    Assert.AreEqual(other == "0" ? "2" : "4", NewExamTest.Score(s, NewExamTest.TakePaper(s, 1, (1, "b"), (2, "a"), (3, "B"))));
            }
            finally
            {
                // the other version's switch puts it back
                Data("?t=setting&value=" + mul, p => p.Html.Contains("btn_backup"));
                // The sources file is written back after the switch is restored.
                File.WriteAllBytes(file, sources);
            }
            // Polls until the settings page shows the original value selected, then asserts it.
            Assert.AreEqual(mul, Selected(Settled(b, "/Exam/Admin/Exam_Setting.aspx", p => p.Html.Contains("ddl_mul") && Selected(p, "ddl_mul") == mul), "ddl_mul"));
        }

        [TestMethod]
        public void AnswerRecords()
        {
            using var b = Staff("manager");
            var page = b.Get("/Exam/Admin/records.aspx");
            // The answer record's id comes from the del(...) call in the row with 满意度问卷 and 张三.
            string id = Regex.Match(Row(page, "满意度问卷", "张三"), @"del\((\d+)\)").Groups[1].Value;
            // A search for a title that matches nothing must hide that record.
            Assert.IsFalse(Press(b, page, "Button1", "查询", "txt_title", "没有这个问卷").Html.Contains("del(" + id + ")"));
            // A plain GET with t=del deletes the record.
            b.Get("/Exam/Admin/records.aspx?t=del&id=" + id);
            Assert.IsFalse(b.Get("/Exam/Admin/records.aspx").Html.Contains("del(" + id + ")"));
        }

        [TestMethod]
        public void ClearAndBackUp()
        {
            // Student1 answers paper 1, so there is a sheet to clear.
            using (var s = Staff("student1")) NewExamTest.TakePaper(s, 1, (1, "B"));
            using var b = Staff("manager");
            StringAssert.Contains(b.Get("/Exam/Admin/Py_Paper.aspx").Html, "del(");
            var page = b.Get("/Exam/Admin/Exam_Setting.2.aspx");
            // Clearing must empty the answer sheets while the category 默认分类 remains for question
            // 2.
            StringAssert.Contains(Press(b, page, "btn_clear", "清空数据").Html, "操作成功");
            StringAssert.Contains(b.Get("/Exam/Admin/Py_Paper.aspx").Text, "没有答卷");
            CollectionAssert.Contains(b.Get("/Exam/Exam/Ques_Edit.aspx?id=2").SelectOptions("ddl_coursename").Select(o => o.Text).ToList(), "默认分类");

            string dir = Path.Combine(TestEnv.RepoRoot, "001_Exam", "src", "Exam", "dbback");
            // The files present before the backup. Single then finds the new file and throws if
            // none or several appear.
            var before = Directory.Exists(dir) ? Directory.GetFiles(dir) : Array.Empty<string>();
            StringAssert.Contains(Press(b, b.Get("/Exam/Admin/Exam_Setting.2.aspx"), "btn_backup", "备份数据库").Html, "dbback");
            string bak = Directory.GetFiles(dir).Except(before).Single();
            // The backup must not be empty, and it is deleted even when that check fails.
            try { Assert.IsTrue(new FileInfo(bak).Length > 0); }
            finally { File.Delete(bak); }
        }

        // ---- papers ----

        static List<string> PaperRows(Browser b, string paper) =>
            Regex.Matches(b.Get("/Exam/tech/Paper_Add_Question.aspx?activeid=" + paper).Html, @"data-autoid=""(\d+)""").Select(m => m.Groups[1].Value).ToList();

        [TestMethod]
        public void NewPaperAndItsQuestions()
        {
            using var b = Staff();
            string title = Unique("测验");
            var page = b.Get("/Exam/tech/New_Paper.aspx");
            // Creates a paper 30 long, allowing 2 attempts, under 期中考试. The next step must open
            // its question page.
            page = Press(b, page, "LinkButton1", "下一步", "title", title, "txt_during", "30", "txt_times", "2", "ddl_catname", "期中考试");
            Assert.AreEqual("/Exam/tech/Paper_Add_Question.aspx", page.Url.AbsolutePath);
            // The paper id is the only query value, e.g. ?activeid=12 gives 12.
            string paper = page.Url.Query.Split('=')[1];

            StringAssert.Contains(b.Get("/Exam/tech/Pop_question.aspx?activeid=" + paper).Html, "1+1=?");
            // Adds questions 1 and 3, which become the paper's two rows.
            b.Get("/Exam/tech/Pop_question.aspx?t=add&activeid=" + paper + "&id=1");
            b.Get("/Exam/tech/Pop_question.aspx?t=add&activeid=" + paper + "&id=3");
            var rows = PaperRows(b, paper);
            Assert.AreEqual(2, rows.Count);
            // Gives the second row 5 points, then reverses the row order.
            b.Get("/Exam/tech/Paper_Add_Question.aspx?t=points&autoid=" + rows[1] + "&text=5");
            b.Get("/Exam/tech/Paper_Add_Question.aspx?t=order&uids=" + rows[1] + "," + rows[0]);
            CollectionAssert.AreEqual(new[] { rows[1], rows[0] }, PaperRows(b, paper));
            // The row of 0是自然数 shows the 5 points set on rows[1], so that row is question 3.
            StringAssert.Contains(Row(b.Get("/Exam/tech/Paper_Add_Question.aspx?activeid=" + paper), "0是自然数"), "value=\"5\"");
            // Deleting rows[0] leaves only rows[1].
            b.Get("/Exam/tech/Paper_Add_Question.aspx?t=del&autoid=" + rows[0]);
            CollectionAssert.AreEqual(new[] { rows[1] }, PaperRows(b, paper));

            page = b.Get("/Exam/tech/New_Paper.aspx?activeid=" + paper);
            Assert.AreEqual("30", page.InputValue("txt_during"));
            Assert.AreEqual("期中考试", Selected(page, "ddl_catname"));
            StringAssert.Contains(Press(b, page, "LinkButton1", "更新", "title", title + "改").Html, "更新成功");
            Assert.AreEqual(title + "改", b.Get("/Exam/tech/New_Paper.aspx?activeid=" + paper).InputValue("title"));
            // From here on, requests name a browser, and the site then renders the validators'
            // client script that this check looks for.
            b.UserAgent("Mozilla/5.0");
            StringAssert.Contains(b.Get("/Exam/tech/New_Paper.aspx").Html, "RequiredFieldValidatorEvaluateIsValid", "an empty name is stopped in the browser");
        }

        [TestMethod]
        public void PaperFromSelectedQuestions()
        {
            // A student gets -1, the refusal answer.
            using (var s = Staff("student1")) Assert.AreEqual("-1", s.Get("/Exam/Admin/ajax/new_paper.aspx?papername=x&tids=1").Html);
            using var b = Staff();
            string title = Unique("组卷");
            // tids=3;1 sets the question order, and the answer 1 means the paper was made.
            Assert.AreEqual("1", b.Get("/Exam/Admin/ajax/new_paper.aspx?papername=" + Uri.EscapeDataString(title) + "&tids=3;1").Html);
            // The response gives no paper id, so ids 1 to 500 are opened until one has this title.
            // First throws if none has it.
            string paper = Enumerable.Range(1, 500).Select(i => i.ToString())
                .First(i => b.Get("/Exam/tech/New_Paper.aspx?activeid=" + i).InputValue("title") == title);
            var page = b.Get("/Exam/tech/Paper_Add_Question.aspx?activeid=" + paper);
            // Question 3 (0是自然数) must come before question 1 (1+1=?), as tids ordered them.
            Assert.IsTrue(page.Html.IndexOf("0是自然数") < page.Html.IndexOf("1+1=?"));
        }

        // A single-choice question of the store (ajax/_new) with its options (ajax/newopt, a JSON array); returns its id.
        static string NewSubject(Browser b, string subject, string opts)
        {
            // The response body is the new question's id.
            string id = Post(b, "/Exam/tech/ajax/_new.aspx", F("types", "RadioButtonList", "typesname", "单选题", "subject", subject, "answer", "A",
                "analyse", "", "coursename", "数学", "col", "2", "points", "3", "source", "自编")).Html;
            // opts is a JSON array of option texts in order. QuestionStore expects the second one
            // to be lettered B.
            Post(b, "/Exam/tech/ajax/newopt.aspx", F("id", id, "opts", opts));
            return id;
        }

        // The survey-style papers: a question of the store added to the seeded survey, publishing, copying with the questions, deleting.
        [TestMethod]
        public void SurveyPapers()
        {
            using var b = Staff();
            string subject = Unique("满意吗");
            string q = NewSubject(b, subject, "[\"满意\",\"不满意\"]");
            // addtopaper lists papers with add(id) links, and the seeded survey's id is taken from
            // its row.
            string survey = Regex.Match(Row(b.Get("/Exam/tech/addtopaper.aspx?tid=" + q), "满意度问卷"), @"add\((\d+)\)").Groups[1].Value;
            b.Get("/Exam/tech/ajax/add_subject.aspx?id=" + q + "&activeid=" + survey);

            // The paper list row whose first cell is the id, or "" when there is none.
            string RowOf(WebPage p, string id) => Regex.Match(p.Html, @"<tr>\s*<td>" + id + @"</td>.*?</tr>", RegexOptions.Singleline).Value;
            var list = b.Get("/Exam/tech/Paper_mgr.aspx");
            StringAssert.Contains(RowOf(list, survey), subject);
            // The question count is the cell after the survey's name.
            string count = Regex.Match(RowOf(list, survey), @"满意度问卷</td><td>(\d+)</td>").Groups[1].Value;

            // published: no delete, a copy link; the copy is published and has the same questions
            string yes = Regex.Match(RowOf(list, survey), @"name=""([^""]+btn_yes)""").Groups[1].Value;
            // Publishes the survey by posting its row's btn_yes name with the caption 发布.
            list = b.PostBack(list, F(yes, "发布"));
            Assert.IsFalse(RowOf(list, survey).Contains("btn_del"));
            StringAssert.Contains(RowOf(list, survey), "act('fz', " + survey + ")");
            b.Get("/Exam/Admin/ajax/paper_action.aspx?t=fz&activeid=" + survey);
            list = b.Get("/Exam/tech/Paper_mgr.aspx");
            // The copy is found as a row with the same name and question count, and its id must be
            // larger than the original's.
            string copy = Regex.Match(list.Html, @"<tr>\s*<td>(\d+)</td><td>满意度问卷</td><td>" + count + "</td>").Groups[1].Value;
            Assert.IsTrue(int.Parse(copy) > int.Parse(survey));
            StringAssert.Contains(RowOf(list, copy), "act('fz', " + copy + ")");
            // a student can neither copy nor delete it
            using (var s = Staff("student1"))
                foreach (string t in new[] { "fz", "del" }) Assert.AreEqual("-1", s.Get("/Exam/Admin/ajax/paper_action.aspx?t=" + t + "&activeid=" + copy).Html);
            // The ids of the paper list in order. The list must be unchanged after the student's
            // requests, so nothing was copied or deleted.
            string Ids(WebPage p) => string.Join(",", Regex.Matches(p.Html, @"<tr>\s*<td>(\d+)</td>").Select(m => m.Groups[1].Value));
            Assert.AreEqual(Ids(list), Ids(b.Get("/Exam/tech/Paper_mgr.aspx")));

            // unpublished again: its questions can be removed, and it can be deleted
            string no = Regex.Match(RowOf(list, copy), @"name=""([^""]+btn_no)""").Groups[1].Value;
            // Unpublishing the copy with 停用 makes its questions removable again.
            list = b.PostBack(list, F(no, "停用"));
            // Removing the last question in the copy's row lowers its count by one.
            b.Get("/Exam/tech/ajax/del_subject.aspx?autoid=" + Regex.Matches(RowOf(list, copy), @"delSubject\((\d+)\)").Last().Groups[1].Value);
            StringAssert.Contains(RowOf(b.Get("/Exam/tech/Paper_mgr.aspx"), copy), "<td>" + (int.Parse(count) - 1) + "</td>");
            b.Get("/Exam/Admin/ajax/paper_action.aspx?t=del&activeid=" + copy);
            // RowOf gives "" once the copy is gone.
            Assert.AreEqual("", RowOf(b.Get("/Exam/tech/Paper_mgr.aspx"), copy));
        }

        // ---- questions ----

        [TestMethod]
        public void QuestionStore()
        {
            using var b = Staff();
            string subject = Unique("第几题");
            string id = NewSubject(b, subject, "[\"一\",\"二\"]");
            // Reads the question's JSON afresh on each call.
            JsonElement Data() => JsonDocument.Parse(b.Get("/Exam/Admin/ajax/quest_edit_data.aspx?id=" + id).Html).RootElement;
            var q = Data();
            Assert.AreEqual(subject, q.GetProperty("subject").GetString());
            Assert.AreEqual("RadioButtonList", q.GetProperty("types").GetString());
            Assert.AreEqual("B", q.GetProperty("options")[1].GetProperty("alpha").GetString());

            // With t=edit the three new options replace the old two, so C exists and is 丙.
            Post(b, "/Exam/tech/ajax/newopt.aspx", F("id", id, "t", "edit", "opts", "[\"甲\",\"乙\",\"丙\"]"));
            Assert.AreEqual("丙", Data().GetProperty("options").EnumerateArray().Single(o => o.GetProperty("alpha").GetString() == "C").GetProperty("options").GetString());

            StringAssert.Contains(b.Get("/Exam/tech/Update.aspx?id=" + id + "&t=subject&simple=1").Html, "value=\"" + subject + "\"");
            // The new subject must come back in the question's data.
            Post(b, "/Exam/tech/ajax/update.aspx", F("t", "subject", "id", id, "newcnt", subject + "改"));
            Assert.AreEqual(subject + "改", Data().GetProperty("subject").GetString());
        }

        [TestMethod]
        public void NewMathQuestion()
        {
            // An anonymous save must get -1.
            using (var anon = new Browser()) Assert.AreEqual("-1", Post(anon, "/Exam/tech/ajax/ques_save.aspx", F("id", "0", "question", "x")).Html);
            using var b = Staff();
            string question = Unique("2+3=?");
            // Creates a single-choice question with id 0 and two options. Its answer is B, and it
            // goes in categories 1 and 2, which the page must show as 代数 and 几何.
            string id = Post(b, "/Exam/tech/ajax/ques_save.aspx", F("id", "0", "typesname", "单选题", "col", "2", "score", "5", "source", "历年真题",
                "hard", "中等", "question", question, "opta", "4", "optb", "5", "answer", "B", "catids", "1,2")).Html;
            var page = b.Get("/Exam/tech/Ques_New.aspx?id=" + id);
            StringAssert.Contains(page.Html, question + "</textarea>");
            Assert.AreEqual("历年真题", Selected(page, "ddl_source"));
            StringAssert.Contains(page.Text, "代数 (x)");
            StringAssert.Contains(page.Text, "几何 (x)");

            // the next question starts from this one's choices; the bank lists it
            page = b.Get("/Exam/tech/Ques_New.aspx");
            // The next new question starts with the previous one's difficulty and score.
            Assert.AreEqual("中等", Selected(page, "ddl_hard"));
            Assert.AreEqual("5", page.InputValue("txt_score"));
            StringAssert.Contains(Row(b.Get("/Exam/Exam/Ques_Lists.aspx"), question), "历年真题");
        }

        [TestMethod]
        public void QuestionDetail()
        {
            using var b = Staff();
            var page = b.Get("/Exam/Admin/detail.aspx?id=1");
            StringAssert.Contains(page.Text, "2是质数。");
            StringAssert.Contains(page.Text, "A. 对");
            StringAssert.Contains(page.Text, "2只有1和它本身两个因数。");
            // With from=m the detail page carries a viewport meta tag.
            StringAssert.Contains(b.Get("/Exam/Admin/detail.aspx?id=1&from=m").Html, "name=\"viewport\"");
        }

        static byte[] Docx(params string[] paragraphs)
        {
            const string head = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>";
            using var ms = new MemoryStream();
            // leaveOpen keeps ms usable after the archive is disposed. Disposal writes the zip's
            // central directory, so ToArray runs after this block.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                // Each part is the XML declaration followed by its body, written by a StreamWriter
                // as UTF-8.
                void Add(string name, string xml) { using var w = new StreamWriter(zip.CreateEntry(name).Open()); w.Write(head + xml); }
                Add("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Add("_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                // One paragraph with one run per line of text, escaped with SecurityElement.Escape
                // so characters such as < stay text.
                Add("word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
                    + string.Concat(paragraphs.Select(p => "<w:p><w:r><w:t>" + SecurityElement.Escape(p) + "</w:t></w:r></w:p>")) + "</w:body></w:document>");
            }
            return ms.ToArray();
        }

        // A Word file with two questions of different kinds becomes two questions of the bank.
        [TestMethod]
        public void ImportFromWord()
        {
            using var b = Staff();
            string q1 = Unique("一加二等于几？"), q2 = Unique("三是奇数。");
            var page = b.Get("/Exam/tech/pop_Import.aspx");
            // Posts the import button together with the generated q.docx in the FileUpload1 field.
            page = b.PostBackFiles(page, new Dictionary<string, string> { [Browser.Name(page, "Button1")] = "导入" },
                (Browser.Name(page, "FileUpload1"), "q.docx", Docx("【单选题】" + q1, "A. 2", "B. 3", "C. 4", "答案：B", "解析：1+2=3", "【判断题】" + q2, "A.对", "B.错", "答案：A")));
            StringAssert.Contains(page.Text, "导入成功");
            // The link to the imported bank has an unquoted href, which Follow resolves against
            // the result page.
            var bank = b.Follow(page, Regex.Match(page.Html, @"href=([^ >]+)>查看导入的题库").Groups[1].Value);
            // Each row must show the question's kind, its text and its answer letter.
            StringAssert.Matches(Row(bank, q1), new Regex(@"单选题</td><td>" + Regex.Escape(q1) + @"</td><td>B</td>"));
            StringAssert.Matches(Row(bank, q2), new Regex(@"判断题</td><td>" + Regex.Escape(q2) + @"</td><td>A</td>"));
            // its 编辑 opens it in tech/Ques_New; tech/Pop_question offers it for a paper
            StringAssert.Contains(b.Follow(bank, Regex.Match(Row(bank, q1), @"href=""([^""]+)"">编辑").Groups[1].Value).Html, q1 + "</textarea>");
            StringAssert.Contains(b.Get("/Exam/tech/Pop_question.aspx?activeid=1").Html, q1);
        }

        // ---- people ----

        static WebPage AddCandidate(Browser b, string name, string staffcode)
        {
            var page = b.Get("/Exam/tech/exam_users.aspx");
            // The add row's text boxes in page order. The first three take name, staff code and
            // class, and the fourth is posted as 1.
            var boxes = Regex.Matches(page.Html, @"<input\b[^>]*class=""txt\d""[^>]*>").Select(m => WebPage.Attr(m.Value, "name")).ToList();
            return b.PostBack(page, new Dictionary<string, string> { [boxes[0]] = name, [boxes[1]] = staffcode, [boxes[2]] = "一班", [boxes[3]] = "1", [Browser.Name(page, "btn_add")] = "添加" });
        }

        [TestMethod]
        public void Candidates()
        {
            using var b = Staff();
            string name = Unique("考生"), code = Unique("K");
            var page = AddCandidate(b, name, code);
            Assert.AreEqual("/Exam/tech/exam_users.aspx", page.Url.AbsolutePath);
            string row = Row(page, name, code);
            // The first value="digits" in the candidate's row is its id.
            string id = Regex.Match(row, @"value=""(\d+)""").Groups[1].Value;
            // The event target of the lb_delete link. In the markup its quote may appear as &#39;.
            string target = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)([^'&]*lb_delete)").Groups[1].Value;
            // Deletes the candidate whose id is placed in hf_ids.
            page = b.PostBack(page, new Dictionary<string, string> { ["hf_ids"] = id }, target);
            Assert.IsFalse(page.Html.Contains(name));
        }

        // Admin/User_Import adds the users who are no candidates yet; tech/Import_Stud also brings names and departments up to date.
        [TestMethod]
        public void CandidatesFromUsers()
        {
            using var b = Staff("manager");
            string old = Unique("旧名");
            // A candidate with staff code student2 under an old name.
            AddCandidate(b, old, "student2");
            // The import must keep that old name for student2 and not add 李四 again.
            StringAssert.Contains(Press(b, b.Get("/Exam/Admin/User_Import.aspx"), "btn_import", "导入", "txt_pwd", "888888").Html, "操作成功");
            var list = b.Get("/Exam/tech/exam_users.aspx");
            StringAssert.Contains(Row(list, "<td>manager</td>"), "管理员");
            StringAssert.Contains(Row(list, old), "student2");
            Assert.IsFalse(list.Html.Contains("<td>李四</td><td>student2</td>"));

            // Import_Stud must replace the old name with the user's name 李四.
            StringAssert.Contains(Press(b, b.Get("/Exam/tech/Import_Stud.aspx"), "Button1", "同步").Html, "操作成功");
            list = b.Get("/Exam/tech/exam_users.aspx");
            StringAssert.Contains(list.Html, "<td>李四</td><td>student2</td>");
            Assert.IsFalse(list.Html.Contains(old));
        }

        // ---- results ----

        [TestMethod]
        public void MarkingAndReports()
        {
            string id;
            using (var s = Staff("student1"))
            {
                id = NewExamTest.TakePaper(s, 1, (1, "B"), (2, "AC"), (3, "A"));
                // A student's delete must leave the sheet, since the teacher later finds it.
                s.Get("/Exam/Admin/Py_Paper.aspx?t=del&id=" + id);
            }
            using var b = Staff();
            // The score name that setscore writes after Response.End in its catch is sometimes followed by the whole page under
            // Mono (the thread abort is not always raised again), so the score is read back through the lists instead.
            b.Get("/Exam/Exam/score_list.aspx?t=setscore&id=" + id + "&totalscore=10&score1=8&score2=1");

            var page = b.Get("/Exam/Admin/Py_Paper.aspx");
            // Scores 8 and 1 add up to 9, and the row shows the sheet marked by teacher.
            StringAssert.Matches(Row(page, "del(" + id + ")"), new Regex(@"<td>9</td><td>已批阅 teacher</td>"));
            // With ddl_py set to 0, the marked sheet is not listed.
            Assert.IsFalse(Press(b, page, "Button1", "查询", "ddl_py", "0").Html.Contains("del(" + id + ")"));

            page = b.Get("/Exam/Admin/Paper_Reporting.aspx?activeid=1");
            StringAssert.Contains(page.Text, "数学测验");
            // The first number in the report table must be at least 1.
            Assert.IsTrue(int.Parse(Regex.Match(page.Html, @"<tr><td>(\d+)</td>").Groups[1].Value) >= 1);
            StringAssert.Contains(Row(page, "张三"), "教务处");
            var chart = JsonDocument.Parse(b.Get("/Exam/Admin/rpt/rpt_paper.aspx?t=scorename&sid=1").Html).RootElement;
            // The 优 band must count at least one sheet, and an unknown paper gives an empty array.
            Assert.IsTrue(chart.EnumerateArray().Single(r => r.GetProperty("name").GetString() == "优").GetProperty("value").GetInt32() >= 1);
            Assert.AreEqual(0, JsonDocument.Parse(b.Get("/Exam/Admin/rpt/rpt_paper.aspx?t=scorename&sid=999").Html).RootElement.GetArrayLength());

            // The yearly report lists 张三 for this year and not for three years earlier.
            StringAssert.Contains(b.Get("/Exam/Admin/exam_admin_exam_kpi.aspx?year=" + DateTime.Now.Year).Text, "张三(student1)");
            Assert.IsFalse(b.Get("/Exam/Admin/exam_admin_exam_kpi.aspx?year=" + (DateTime.Now.Year - 3)).Text.Contains("张三(student1)"));

            // The teacher's delete must remove the sheet from the list.
            b.Get("/Exam/Admin/Py_Paper.aspx?t=del&id=" + id);
            Assert.IsFalse(b.Get("/Exam/Admin/Py_Paper.aspx").Html.Contains("del(" + id + ")"));
        }
    }
}
