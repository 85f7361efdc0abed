using static AuthTest.ExamSite;
using System.Net;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The exam flow through the pages: arranging exams, a student sitting one, marking it, the scores, monitoring.
    /// One subject, four question types (single, multiple, fill-in, essay), a paper with one question of each and
    /// four students (s1, s2, s4 in speciality A, s3 in B) are made once; exam E1 (s1 sits, s4 hands in a blank sheet,
    /// s2 is absent) runs for a short while so that it can be marked, E2 (s3 is in it) runs for an hour.</summary>
    [TestClass]
    public class ExamFlowTest
    {
        const string Sys = "/Exam/Modules/Sys/";
        static readonly string Stamp = ExamSite.Unique(""), Pwd = "pw" + Stamp, Academy = "院" + Stamp, SpecA = "甲" + Stamp, SpecB = "乙" + Stamp;
        static readonly string[] Users = { "s1" + Stamp, "s2" + Stamp, "s3" + Stamp, "s4" + Stamp }, Kinds = { "单选", "多选", "填空", "论述" };
        static string Q(int k) => "题" + k + Stamp;
        static readonly Browser Staff = new Browser();

        static DateTime Now(double minutes) => DateTime.Now.AddMinutes(minutes);

        /// <summary>Pages on through the list's pager until the text shows.</summary>
        static WebPage Paged(Browser b, WebPage p, string text)
        {
            for (int i = 2; !p.Html.Contains(text) && i < 30; i++) p = b.PostBack(p, null, "pager", i.ToString());
            return p;
        }

        /// <summary>Follows the staff home's link to a staff screen.</summary>
        static WebPage Open(string page) => Staff.Follow(Staff.Get("/Exam/Index.aspx"), "Modules/Sys/" + page);

        static WebPage SignIn(string user) => ExamSite.SignIn(new Browser(), "3", user, Pwd, W.Value.Subject);

        class World { public string Subject, Paper; public string[] Types = new string[4]; }

        static readonly Lazy<World> W = new(() =>
        {
            var b = Staff;
            var w = new World();
            ExamSite.SignIn(b, "1", ExamSite.Admin, ExamSite.AdminPwd);
            var list = b.PostBack(b.PostBack(Open("admin_Subject.aspx"), F("btn_Add", "添加科目")), F("Name", "科" + Stamp, "ExamTime", "60", "btn_Save", "保存"));
            w.Subject = Regex.Match(Row(list, "科" + Stamp), @"id=(\d+)").Groups[1].Value;
            var qt = Open("admin_QuestionType.aspx");
            string[][] q = {
                new[] { "SelA", "一", "SelB", "二", "SelC", "三", "SelD", "四", "Type_Id", "B", "txtScore", "2" },
                new[] { "SelA", "甲", "SelB", "乙", "SelD", "丁", "AnswerB", "on", "AnswerD", "on", "txtScore", "4" }, // C left empty
                new[] { "Answer", "北京", "txtScore", "3" }, new[] { "Answer", "略", "txtScore", "60" } };
            for (int k = 0; k < 4; k++)
            {
                qt = b.PostBack(b.PostBack(qt, F("btuAddType", "添加题型")), F("txtTypeName", Kinds[k] + Stamp, "DropTypeAdd", (k + 1).ToString(), "btn_Save", "保存"));
                w.Types[k] = Regex.Match(Row(qt, Kinds[k] + Stamp), @"<td>(\d+)</td>").Groups[1].Value;
                var ed = b.PostBack(Open("admin_ExamPaper.aspx"), F("Subject_Id", w.Subject, "DropQuestion", w.Types[k], "ButAdd", "添加试题"));
                var f = F(q[k]);
                f["Content"] = Q(k); f["btn_Save"] = "保存";
                Row(b.PostBack(ed, f), Q(k));
            }
            var pq = b.PostBack(b.PostBack(Open("admin_Paper.aspx"), F("btn_Paper_Add", "添加试卷")),
                F("txtPaperName", "卷" + Stamp, "txtPapertime", "60", "ddlSubject", w.Subject, "txtFounder", "王", "rbPaperQuestion", "1", "btnAdd", "下一步"));
            w.Paper = Regex.Match(pq.Url.Query, @"\bid=(\d+)").Groups[1].Value;
            for (int k = 0; k < 4; k++)
            {
                pq = b.PostBack(pq, F("ddlTypeID", w.Types[k]), "ddlTypeID");
                pq = b.PostBack(pq, null, Cmd(pq, Q(k), "添加"));
            }
            b.PostBack(pq, F("btnsave", "完成"));
            var add = b.PostBack(Open("admin_Person.aspx"), F("btn_Add", "添加学生"));
            for (int i = 0; i < 4; i++)
                StringAssert.Contains(b.PostBack(add, F("Name", Users[i], "User_Id", Users[i], "Pwd", Pwd, "Sex", "1", "Age", "19", "txtIntroduction", Academy,
                    "Speciality", i == 2 ? SpecB : SpecA, "YearDrop", "2024", "ClassDrop", "1", "btn_Save", "保存")).Html, "注册成功");
            return w;
        });

        /// <summary>Picks the students of a speciality (academy, speciality, class as staff do) and adds them.</summary>
        static WebPage Enrol(Browser b, WebPage p, string spec, params string[] users)
        {
            p = b.PostBack(p, F("DropAcademy", Academy), "DropAcademy");
            if (p.SelectOptions("DropSpe").First(o => o.Selected).Value == spec) p = b.PostBack(p, F("DropSpe", spec == SpecA ? SpecB : SpecA), "DropSpe");
            p = b.PostBack(b.PostBack(p, F("DropSpe", spec), "DropSpe"), F("DropClass", "1"), "DropClass");
            var f = F("ButInsert", "添加考生");
            foreach (var u in users) Browser.Tick(f, p, u);
            return b.PostBack(p, f);
        }

        /// <summary>Arranges an exam of the subject's paper and adds the students; returns its id and the page.</summary>
        static (string Id, WebPage Page) NewExam(string name, DateTime from, DateTime to, string spec = null, params string[] users)
        {
            var (b, w) = (Staff, W.Value);
            var p = b.PostBack(b.PostBack(Open("admin_Exam.aspx"), F("Subject_Id", w.Subject), "Subject_Id"), F("btn_Exam_Add", "添加考试"));
            p = b.PostBack(p, F("txtExamName", name, "DropPaper", w.Paper, "txtStartTime", from.ToString("yyyy-MM-dd HH:mm:ss"), "txtEndTime", to.ToString("yyyy-MM-dd HH:mm:ss"), "btn_Save", "下一步"));
            string id = Regex.Match(p.Html, @"id=""ExamIdtxt"">(\d+)<").Groups[1].Value;
            Assert.AreNotEqual("", id, p.Text);
            return (id, spec == null ? p : Enrol(b, p, spec, users));
        }

        class Running { public string Exam; public WebPage Again; }

        /// <summary>E2, running for an hour: s3 signs in and the answer sheet opens; s3 signing in again is turned away.</summary>
        static readonly Lazy<Running> R = new(() =>
        {
            var r = new Running { Exam = NewExam("考二" + Stamp, Now(-1), Now(60), SpecB, Users[2]).Id };
            var s = new Browser();
            var frames = ExamSite.SignIn(s, "3", Users[2], Pwd, W.Value.Subject);
            s.Follow(frames, Href(frames.Html, "Exam.aspx"));
            r.Again = SignIn(Users[2]);
            return r;
        });

        class Sitting { public string Exam; public DateTime End; public WebPage Frames, Head, Single, Back, Changed, Unanswered, Done, View1, View2, Again, Blank; }

        /// <summary>E1, running for a short while: s1 sits the whole exam; s2 stays away.</summary>
        static readonly Lazy<Sitting> S = new(() =>
        {
            var t = W.Value.Types;
            var x = new Sitting { End = Now(0.5) };
            x.Exam = NewExam("考一" + Stamp, Now(-1), x.End, SpecA, Users[0], Users[1], Users[3]).Id;
            var s = new Browser();
            x.Frames = ExamSite.SignIn(s, "3", Users[0], Pwd, W.Value.Subject);
            x.Head = s.Follow(x.Frames, Href(x.Frames.Html, "OnlineExam.aspx"));
            var p = s.Follow(x.Frames, Href(x.Frames.Html, "Exam.aspx"));
            // The header's type list posts the answer sheet with the next type: the answers shown are saved.
            x.Single = p = s.PostBack(p, F("TxtTypeid", t[0]));
            p = s.PostBack(p, F(Browser.Name(p, "rbtsel"), "C", "TxtTypeid", t[1]));
            var f = F("TxtTypeid", t[2]);
            Browser.Tick(f, p, "乙"); Browser.Tick(f, p, "丁");
            p = s.PostBack(p, f);
            // Back on the multiple choice (its option C is empty) the boxes ticked come back and are saved as shown.
            p = s.PostBack(s.PostBack(p, F(Browser.Name(p, "txtFillAVacancy"), "北京", "TxtTypeid", t[1])), F("TxtTypeid", t[0]));
            x.Back = p;
            x.Changed = p = s.PostBack(p, F(Browser.Name(p, "rbtsel"), "B", "btnSel", "保存答案"));
            s.PostBack(p, F("TxtTypeid", t[3]));
            string logout = Regex.Match(x.Head.Html, @"'(logout\.aspx\?[^']*)'").Groups[1].Value + t[3];
            x.Unanswered = s.Follow(x.Head, logout);
            p = s.PostBack(x.Unanswered, F("btnEsc", "返回"));
            s.PostBack(p, F(Browser.Name(p, "txtDiscuss"), "论述答案", "btnSel", "保存答案"));
            x.Done = s.PostBack(s.Follow(x.Head, logout), F("btnsave", "确定"));
            var view = s.Follow(x.Done, Regex.Match(x.Done.Html, @"href='(Read_Exam\.aspx[^']*)'").Groups[1].Value);
            x.View1 = s.PostBack(view, F("ddlTypeID", t[0]), "ddlTypeID");
            x.View2 = s.PostBack(x.View1, F("ddlTypeID", t[1]), "ddlTypeID");
            x.Again = SignIn(Users[0]);
            // s4 opens the answer sheet, ticks two boxes of the multiple choice and saves, unticks them again and
            // hands the sheet in blank.
            var s4 = new Browser();
            var frames = ExamSite.SignIn(s4, "3", Users[3], Pwd, W.Value.Subject);
            var head = s4.Follow(frames, Href(frames.Html, "OnlineExam.aspx"));
            p = s4.PostBack(s4.Follow(frames, Href(frames.Html, "Exam.aspx")), F("TxtTypeid", t[1]));
            f = F("TxtTypeid", t[1]);
            Browser.Tick(f, p, "乙"); Browser.Tick(f, p, "丁");
            p = s4.PostBack(p, f);
            foreach (var k in f.Keys.ToList()) if (k != "TxtTypeid") f[k] = null;
            s4.PostBack(p, f);
            p = s4.PostBack(s4.Follow(head, Regex.Match(head.Html, @"'(logout\.aspx\?[^']*)'").Groups[1].Value + t[3]), F("btnsave", "确定"));
            x.Blank = s4.PostBack(s4.Follow(p, Regex.Match(p.Html, @"href='(Read_Exam\.aspx[^']*)'").Groups[1].Value), F("ddlTypeID", t[1]), "ddlTypeID");
            return x;
        });

        class Marking { public WebPage NotEnded, Absent, Single, Multi, Fill, Essay, Saved, Blank, Away; }

        /// <summary>Once E1 has ended the teacher marks s1's paper: choice questions score themselves, the others are typed.</summary>
        static readonly Lazy<Marking> M = new(() =>
        {
            var t = W.Value.Types;
            var m = new Marking();
            string e2 = R.Value.Exam;
            var x = S.Value;
            var b = Staff;
            var p = b.PostBack(b.Get(Sys + "Read_Exam.aspx"), F("Subject_Id", W.Value.Subject), "Subject_Id");
            p = b.PostBack(p, F("ddlExam", e2), "ddlExam");
            m.NotEnded = b.PostBack(p, null, Cmd(p, Users[2], "阅卷"));
            var wait = x.End.AddSeconds(2) - DateTime.Now;
            if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            m.Away = SignIn(Users[1]);
            p = b.PostBack(p, F("ddlExam", x.Exam), "ddlExam");
            m.Absent = b.PostBack(p, null, Cmd(p, Users[1], "阅卷"));
            p = b.PostBack(p, null, Cmd(p, Users[0], "阅卷"));
            m.Single = p = b.PostBack(p, F("ddlTypeID", t[0]), "ddlTypeID");
            m.Multi = p = b.PostBack(p, F("ddlTypeID", t[1]), "ddlTypeID");
            m.Fill = p = b.PostBack(p, F("ddlTypeID", t[2]), "ddlTypeID");
            m.Essay = p = b.PostBack(p, F(Browser.Name(p, "txtFillAVacancy"), "3", "ddlTypeID", t[3]), "ddlTypeID");
            m.Saved = b.PostBack(p, F(Browser.Name(p, "txtDiscuss"), "8", "btnSave", "保存成绩"));
            // The next student marked gets none of s1's typed scores.
            p = b.PostBack(b.PostBack(m.Saved, null, Cmd(m.Saved, Users[3], "阅卷")), F("ddlTypeID", t[0]), "ddlTypeID");
            m.Blank = b.PostBack(p, F("btnSave", "保存成绩"));
            return m;
        });

        [TestMethod]
        public void ArrangeExam()
        {
            var b = Staff;
            string name = "考零" + Stamp, e2 = "考二" + Stamp;
            R.Value.ToString();
            var p = NewExam(name, Now(24 * 60), Now(25 * 60), SpecA, Users[0], Users[1]).Page;
            Row(p, Users[0]); Row(p, Users[1]);
            var list = b.PostBack(p, F("Button1", "完成"));
            var see = b.Follow(list, Href(Row(list, name), "Admin_Exam_See"));
            Assert.AreEqual(name, see.InputValue("txtExamName"));
            Assert.AreEqual("卷" + Stamp, see.InputValue("txtPaper"));
            var edit = b.PostBack(see, F("ButExam", "修改"));
            StringAssert.Contains(b.PostBack(edit, F("txtExamName", name + "改", "btn_Save", "保存")).Html, "修改成功");
            edit = Enrol(b, b.PostBack(edit, F("ButEditStu", "考生名单")), SpecB, Users[2]);
            StringAssert.Contains(edit.Html, "您又添加了'+' 1 '+'位学生");
            b.PostBack(edit, null, Cmd(edit, Users[0], "删除"));
            see = b.Get(see.Url.PathAndQuery);
            Assert.AreEqual(name + "改", see.InputValue("txtExamName"));
            Row(see, Users[1]); Row(see, Users[2]);
            Assert.IsFalse(see.Html.Contains(Users[0]));
            list = b.Follow(list, Href(Row(list, name), "Del"));
            Assert.IsFalse(list.Html.Contains(name));

            // While E2 runs (s3 is in it) it can't be changed, its students can't be removed or added, it can't be deleted.
            list = Paged(b, list, e2);
            edit = b.Follow(list, Href(Row(list, e2), "Admin_Exam_Edit"));
            StringAssert.Contains(b.PostBack(edit, F("txtExamName", "x", "btn_Save", "保存")).Html, "该场考试正在进行中..现在不能修改");
            Assert.AreEqual(e2, b.Follow(list, Href(Row(list, e2), "Admin_Exam_See")).InputValue("txtExamName"));
            edit = b.PostBack(edit, F("ButEditStu", "考生名单"));
            StringAssert.Contains(b.PostBack(edit, null, Cmd(edit, Users[2], "删除")).Html, "该学生正在进行考试,现在不能删除");
            StringAssert.Contains(b.PostBack(edit, F("ButInsert", "添加考生")).Html, "考试已经开始,不能再添加考生");
            StringAssert.Contains(b.Follow(list, Href(Row(list, e2), "Del")).Html, "该考试正在进行中..不能删除");
        }

        [TestMethod]
        public void SitExam()
        {
            var x = S.Value;
            StringAssert.Contains(x.Frames.Html, "<frameset");
            StringAssert.Contains(x.Head.Text, "卷" + Stamp);
            StringAssert.Contains(x.Head.Text, Users[0]);
            StringAssert.Contains(x.Single.Text, Q(0));
            // Back on the single choice, the answer given is still ticked.
            StringAssert.Matches(x.Back.Html, new Regex(@"value=""C""\s+checked=""checked""|checked=""checked""\s+value=""C"""));
            StringAssert.Contains(x.Changed.Text, Q(0)); // changed to B and saved with the button
            StringAssert.Contains(x.Unanswered.Text, Kinds[3] + Stamp + "：   未做：1 题");
            Assert.IsFalse(x.Unanswered.Text.Contains(Kinds[0] + Stamp));
            // The objective scores: 2 for the single choice, 4 for the multiple choice.
            StringAssert.Contains(x.View1.Text, "得分：  2分");
            StringAssert.Contains(x.View2.Text, "得分：  4分");
            StringAssert.Contains(x.Blank.Text, "得分：  0分"); // s4's boxes, ticked and saved, then unticked
            StringAssert.Contains(x.Again.Html, "当前,没有你要参加的考试");
            StringAssert.Contains(R.Value.Again.Html, "你已交卷或你已经在参加考试了");
        }

        [TestMethod]
        public void OtherStudentsSheet()
        {
            var x = S.Value;
            M.Value.ToString(); // E1 has ended: s2's sign-in starts no exam
            var b = new Browser();
            ExamSite.SignIn(b, "3", Users[1], Pwd, W.Value.Subject);
            // s2 opens s1's answer sheet (the fill-in), its header and its hand-in page at s1's addresses: each leads to the sign-in.
            string[] pages = { Href(x.Frames.Html, "Exam.aspx") + "&type_id=" + W.Value.Types[2], Href(x.Frames.Html, "OnlineExam.aspx"),
                Regex.Match(x.Head.Html, @"'(logout\.aspx\?[^']*)'").Groups[1].Value + W.Value.Types[3] };
            foreach (var at in pages)
            {
                var p = b.Follow(x.Frames, at);
                Assert.AreEqual(ExamSite.Logon, p.Url.AbsolutePath, true, at);
                Assert.IsFalse(p.Text.Contains(Users[0]) || p.Html.Contains("北京"), at);
            }
        }

        [TestMethod]
        public void MarkExam()
        {
            var m = M.Value;
            StringAssert.Contains(m.NotEnded.Html, "该场考试还没结束,不能阅卷");
            StringAssert.Contains(m.Absent.Html, "该学生缺考");
            StringAssert.Contains(m.Away.Html, "当前,没有你要参加的考试");
            StringAssert.Contains(m.Single.Text, "(2分) 得分： 2");
            StringAssert.Contains(m.Multi.Text, "(4分) 得分： 4");
            StringAssert.Contains(m.Fill.Text, "考生答案： 北京");
            StringAssert.Contains(m.Essay.Text, "考生答案： 论述答案");
            StringAssert.Contains(Row(m.Saved, Users[0]), ">17");
            StringAssert.Contains(Row(m.Blank, Users[3]), ">0.0<");
        }

        [TestMethod]
        public void Scores()
        {
            var m = M.Value;
            StringAssert.Contains(Row(SignIn(Users[0]), "考一" + Stamp), ">17");
            var b = Staff;
            var p = b.PostBack(Open("admin_ExamScore.aspx"), F("Subject_Id", W.Value.Subject), "Subject_Id");
            p = b.PostBack(p, F("DropExam", S.Value.Exam), "DropExam");
            StringAssert.Contains(Row(p, Users[0]), ">17");
            Row(p, Users[1]);
            var stat = b.PostBack(p, F("Button1", "统计"));
            Assert.AreEqual("3", stat.InputValue("txtStuCount"));
            Assert.AreEqual("2", stat.InputValue("txtNoPassCount"));
            // s4's essay marked in full: a score of exactly 60 passes.
            var r = b.PostBack(b.PostBack(m.Blank, null, Cmd(m.Blank, Users[3], "阅卷")), F("ddlTypeID", W.Value.Types[3]), "ddlTypeID");
            StringAssert.Contains(Row(b.PostBack(r, F(Browser.Name(r, "txtDiscuss"), "60", "btnSave", "保存成绩")), Users[3]), ">60.0<");
            stat = b.PostBack(p, F("Button1", "统计"));
            Assert.AreEqual("1", stat.InputValue("txtPassCount"));
            Assert.AreEqual("1", stat.InputValue("txtNoPassCount"));
            var rep = b.PostBack(p, F("Button3", "报表"));
            StringAssert.Contains(Row(rep, Users[0]), ">17");
            var file = b.PostBack(rep, F("ddlFormat", "MS Excel (XLS)", "btnExport", "导出"));
            StringAssert.Matches(file.Html, new Regex(Users[0] + @"\t.*\t17"));
            Assert.IsFalse(file.Html.Contains("<html"));
            // Results staff hide are no longer on the student's list.
            var edit = b.Get(Sys + "Admin_Exam_Edit.aspx?Exam_id=" + S.Value.Exam);
            StringAssert.Contains(b.PostBack(edit, F("RadExamSee", "1", "btn_Save", "保存")).Html, "修改成功");
            Assert.IsFalse(SignIn(Users[0]).Html.Contains("考一" + Stamp));
        }

        [TestMethod]
        public void Monitor()
        {
            var b = Staff;
            string e2 = "考二" + Stamp;
            R.Value.ToString();
            for (int i = 0; i < 10; i++) NewExam("考" + i + "-" + Stamp, Now(-1), Now(3));
            var now = Open("NowExam.aspx");
            Assert.IsFalse(now.Html.Contains(e2));
            now = Paged(b, now, e2);
            var p = b.Follow(now, Href(Row(now, e2), "Admin_OnlineExam"));
            StringAssert.Contains(p.Text, "当前共有1名学生在参加考试");
            StringAssert.Contains(Row(p, Users[2]), "未交卷");
            p = b.PostBack(p, null, Cmd(p, Users[2], "选择"));
            Assert.AreEqual(Users[2], p.InputValue("txtStuName"));
            p = b.PostBack(p, F("RedExamKey", "1", "btn_Save", "保存"));
            StringAssert.Contains(Row(p, Users[2]), "已交卷");
            p = b.PostBack(b.PostBack(p, F("ButKey", "按学号设置")), F("ExamId2", R.Value.Exam, "StuId2", Users[2], "RedExamKey2", "0", "Button3", "保存"));
            StringAssert.Contains(Row(p, Users[2]), "未交卷");
            // An exam name typed where its id belongs saves nothing; the form stays up.
            p = b.PostBack(b.PostBack(p, F("ButKey", "按学号设置")), F("ExamId2", e2, "StuId2", Users[2], "RedExamKey2", "1", "Button3", "保存"));
            Assert.AreEqual(e2, p.InputValue("ExamId2"), p.Text);
        }
    }
}
