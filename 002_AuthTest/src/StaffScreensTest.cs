/*
 * Drives the exam site's staff screens through a Browser, as a user would. Each test signs the
 * administrator in and follows a link from the staff home. It then posts forms built with F and
 * picks rows and row commands with Row and Cmd, which come from ExamSite through the using static.
 * Names come from ExamSite.Unique, and several tests delete what they added before ending. Open,
 * Link, AddStudent and Academy hold the sign-in, the link lookup, the student form and the academy
 * filter that several tests share.
 */
using static AuthTest.ExamSite;
using System.Text;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>Staff screens from the staff home: subjects, question types, students, teachers, and Del.aspx.</summary>
    [TestClass]
    public class StaffScreensTest
    {
        /// <summary>
        /// Path prefix of the staff screens, compared with the path a post-back or redirect lands
        /// on.
        /// </summary>
        const string Sys = "/Exam/Modules/Sys/";

        /// <summary>Signs the administrator in and follows the staff home's link to a staff screen.</summary>
        static WebPage Open(Browser b, string page) => b.Follow(ExamSite.SignIn(b, "1", ExamSite.Admin, ExamSite.AdminPwd), "Modules/Sys/" + page);

        /// <summary>The address of the row's first link that matches the pattern.</summary>
        static string Link(WebPage p, string text, string pattern) => Regex.Match(Row(p, text), @"href=""(" + pattern + @"[^""]*)""").Groups[1].Value;

        /// <summary>
        /// Adds a subject with an exam time of 90, reopens it from its row to check both values,
        /// renames it by appending 改, then deletes it through its Del link.
        /// </summary>
        [TestMethod]
        public void Subjects()
        {
            using var b = new Browser();
            string name = ExamSite.Unique("科目");
            // The add button's post-back returns the edit form; the next post-back fills and saves
            // it and lands on the list.
            var edit = b.PostBack(Open(b, "admin_Subject.aspx"), F("btn_Add", "添加科目"));
            var list = b.PostBack(edit, F("Name", name, "ExamTime", "90", "btn_Save", "保存"));
            // Link takes the href in the new row that starts with admin_Subject_Edit, so the edit
            // page opens with that row's query string.
            edit = b.Follow(list, Link(list, name, "admin_Subject_Edit"));
            Assert.AreEqual(name, edit.InputValue("Name"));
            Assert.AreEqual("90", edit.InputValue("ExamTime"));
            list = b.PostBack(edit, F("Name", name + "改", "btn_Save", "保存"));
            // The renamed row is found by name + 改; following its Del link also brings the browser
            // back to the subject list.
            list = b.Follow(list, Link(list, name + "改", "Del"));
            // The third argument true makes the path comparison ignore case.
            Assert.AreEqual(Sys + "admin_Subject.aspx", list.Url.AbsolutePath, true);
            // name is a prefix of the renamed text, so this one check covers both the old and the
            // new name.
            Assert.IsFalse(list.Html.Contains(name));
        }

        /// <summary>
        /// Adds a question type of kind 3, changes its kind to 4 on the newer screen, renames it on
        /// the older admin_Type screens, adds a second type there, and deletes both from the newer
        /// screen.
        /// </summary>
        [TestMethod]
        public void QuestionTypes()
        {
            using var b = new Browser();
            string name = ExamSite.Unique("题型");
            var page = b.PostBack(Open(b, "admin_QuestionType.aspx"), F("btuAddType", "添加题型"));
            // The DropTypeAdd value 3 is the kind that the row then reports with the text checked
            // next.
            page = b.PostBack(page, F("txtTypeName", name, "DropTypeAdd", "3", "btn_Save", "保存"));
            StringAssert.Contains(Row(page, name), "填空类题型");
            // Editing shows the name and kind; changing only the basic kind keeps the name.
            page = b.PostBack(page, null, Cmd(page, name, "修改"));
            Assert.AreEqual(name, page.InputValue("txtUpdateType"));
            // Single also asserts that exactly one option is selected: it throws on none or on
            // several.
            Assert.AreEqual("3", page.SelectOptions("DropTypeUpdate").Single(o => o.Selected).Value);
            page = b.PostBack(page, F("DropTypeUpdate", "4", "Button2", "保存"));
            StringAssert.Contains(Row(page, name), "文字类题型");

            // The older screens edit the same table.
            var list = b.Follow(page, "admin_Type.aspx");
            // Link picks the admin_Type_Edit href from the row that holds the type's name.
            var edit = b.Follow(list, Link(list, name, "admin_Type_Edit"));
            Assert.AreEqual(name, edit.InputValue("Name"));
            list = b.PostBack(edit, F("Name", name + "改", "btn_Save", "保存"));
            // The returned row is discarded, so only the call's outcome counts here.
            Row(list, name + "改");
            // The bare admin_Type_Edit.aspx link carries no row's query, and saving it adds a
            // second type named name + 旧; both types are deleted further down.
            list = b.PostBack(b.Follow(list, "admin_Type_Edit.aspx"), F("Name", name + "旧", "btn_Save", "保存"));
            Row(list, name + "旧");

            // The rename made on the older screen shows on the newer one, and the kind set earlier
            // is still there.
            page = b.Follow(list, "admin_QuestionType.aspx");
            StringAssert.Contains(Row(page, name + "改"), "文字类题型");
            page = b.PostBack(page, null, Cmd(page, name + "改", "删除"));
            page = b.PostBack(page, null, Cmd(page, name + "旧", "删除"));
            // Both deleted rows contain name, so one check covers the two deletes.
            Assert.IsFalse(page.Html.Contains(name));
        }

        /// <summary>Adds a student at admin_Person_Edit.aspx from the given add page and returns the answer.</summary>
        static WebPage AddStudent(Browser b, WebPage add, string user, string academy, string speciality = null) =>
            b.PostBack(add, F("Name", user, "User_Id", user, "Pwd", "pw" + user, "Sex", "1", "Age", "19", "txtIntroduction", academy,
                "Speciality", speciality ?? academy, "YearDrop", "2024", "ClassDrop", "2", "btn_Save", "保存"));

        /// <summary>The student list, reached from a page in its folder, showing the given academy (and speciality).</summary>
        static WebPage Academy(Browser b, WebPage from, string academy, string speciality = null)
        {
            // The drop-downs are posted one at a time, academy first, each as its own post-back
            // target, because the speciality is chosen on the page that the academy post-back
            // returns.
            var list = b.PostBack(b.Follow(from, "admin_Person.aspx"), F("DropInt", academy), "DropInt");
            // With no speciality, the list stays filtered by academy alone.
            return speciality == null ? list : b.PostBack(list, F("DropSpe", speciality), "DropSpe");
        }

        /// <summary>
        /// Adds students, filters the list, edits on both the newer and the older edit page, then
        /// deletes both students added.
        /// </summary>
        [TestMethod]
        public void Students()
        {
            using var b = new Browser();
            string user = ExamSite.Unique("x"), academy = ExamSite.Unique("学院");
            var list = Open(b, "admin_Person.aspx");
            // The import button only answers with a message; the test keeps using the original
            // list page afterwards.
            StringAssert.Contains(b.PostBack(list, F("btnIn", "从Excel导入")).Html, "此功能只对正式版开放");
            var add = b.PostBack(list, F("btn_Add", "添加学生"));
            Assert.AreEqual(Sys + "admin_Person_Edit.aspx", add.Url.AbsolutePath);
            // This student gets speciality A + academy, which the academy lists before academy
            // itself, so the later filter has to choose the test user's speciality rather than the
            // first entry.
            AddStudent(b, add, ExamSite.Unique("x"), academy, "A" + academy); // a speciality the academy lists first
            // The same add page is posted twice with the same user: the first answer reports a new
            // registration, the second refuses an existing student.
            StringAssert.Contains(AddStudent(b, add, user, academy).Html, "注册成功");
            StringAssert.Contains(AddStudent(b, add, user, academy).Html, "该学生已存在");

            list = Academy(b, list, academy, academy);
            StringAssert.Contains(Row(list, user), "男");
            // Requiring Year= in the href picks the row's edit link rather than the year1 link
            // that is used further down.
            var edit = b.Follow(list, Link(list, user, "admin_Person_Edit[^\"]*Year="));
            Assert.AreEqual("2", edit.SelectOptions("ClassDrop").Single(o => o.Selected).Value);
            Assert.AreEqual("学生", edit.SelectOptions("Limit_Id").Single(o => o.Selected).Text);
            // Back on the list of the student's academy, speciality, year and class.
            list = b.PostBack(edit, F("Name", "王五", "btn_Save", "保存"));
            StringAssert.Contains(Row(list, user), "王五");

            // The older edit page keeps the loaded sex.
            var old = b.Get(Sys + "Person_Edit.aspx?" + Regex.Match(Row(list, user), @"id=\d+").Value);
            // Only Age is sent; the checks below expect Sex to stay at 1, as AddStudent saved it.
            b.PostBack(old, F("Age", "21", "btn_Save", "保存"));
            // The year1 link opens the page that shows a ButClose button; it shows the age from
            // the older page's save.
            var view = b.Follow(list, Link(list, user, "admin_Person_Edit[^\"]*year1"));
            Assert.AreEqual("21", view.InputValue("Age"));
            Assert.AreEqual("1", view.SelectOptions("Sex").Single(o => o.Selected).Value);
            StringAssert.Contains(view.Html, "ButClose");

            // Following Del removes the student and lands back on the student list.
            list = b.Follow(list, Link(list, user, "Del"));
            Assert.AreEqual(Sys + "admin_Person.aspx", list.Url.AbsolutePath, true);
            Assert.IsFalse(list.Html.Contains(user));
            // The filter is applied again without a speciality, so the remaining student with
            // speciality A + academy shows; its row's Del link removes it.
            list = Academy(b, list, academy);
            b.Follow(list, Link(list, academy, "Del"));
        }

        /// <summary>The trial version's limit on students: added until refused, then deleted through the list.</summary>
        [TestMethod]
        public void StudentTrialLimit()
        {
            // Adds students under one academy until the site refuses, then checks the refusal
            // text.
            using var b = new Browser();
            string academy = ExamSite.Unique("试用");
            var list = Open(b, "admin_Person.aspx");
            var add = b.Follow(list, "admin_Person_Edit.aspx");
            // The finally removes every student added under academy, even if the limit is never
            // reached or an assertion fails.
            try
            {
                string answer = "";
                // The loop stops on the first answer that mentions the trial version, or after 60
                // tries.
                for (int i = 0; i < 60 && !answer.Contains("试用版"); i++) answer = AddStudent(b, add, ExamSite.Unique("t"), academy).Html;
                StringAssert.Contains(answer, "本系统为试用版,注册学生人数有所限制");
            }
            finally
            {
                // Each Del follow returns a fresh list; the loop ends when no cell starts with
                // academy.
                list = Academy(b, list, academy);
                while (Regex.IsMatch(list.Html, "<td>" + academy)) list = b.Follow(list, Link(list, academy, "Del"));
            }
        }

        /// <summary>Del.aspx keeps a subject that has a paper, and a student in an exam not yet handed in until the exam is deleted.</summary>
        [TestMethod]
        public void KeptWhileInUse()
        {
            // One tag makes the subject, paper, exam, user and academy names unique together.
            using var b = new Browser();
            string tag = ExamSite.Unique(""), user = "u" + tag, academy = "院" + tag;
            var list = b.PostBack(b.PostBack(Open(b, "admin_Subject.aspx"), F("btn_Add", "添加科目")), F("Name", "科" + tag, "btn_Save", "保存"));
            // The subject's id is the first id= digits in its row; the paper and exam forms choose
            // the subject by this value.
            string subject = Regex.Match(Row(list, "科" + tag), @"id=(\d+)").Groups[1].Value;
            // Adds a paper for the subject; the answer is not read, because the subject's Del is
            // what is checked next.
            b.PostBack(b.PostBack(b.Follow(list, "admin_Paper.aspx"), F("btn_Paper_Add", "添加试卷")),
                F("txtPaperName", "卷" + tag, "txtPapertime", "60", "ddlSubject", subject, "txtFounder", "王", "rbPaperQuestion", "1", "btnAdd", "下一步"));
            StringAssert.Contains(b.Follow(list, Link(list, "科" + tag, "Del")).Html, "该科目已经被使用,不能删除");

            // Two students share the academy: A + user with speciality A + academy, then user with
            // speciality academy, which the exam's DropSpe chooses.
            var add = b.Follow(list, "admin_Person_Edit.aspx");
            AddStudent(b, add, "A" + user, academy, "A" + academy);
            AddStudent(b, add, user, academy);
            // The exam list is filtered by the subject before the add button, so the new exam
            // belongs to it.
            var p = b.PostBack(b.PostBack(b.Follow(list, "admin_Exam.aspx"), F("Subject_Id", subject), "Subject_Id"), F("btn_Exam_Add", "添加考试"));
            // Tomorrow's date with a trailing space, so that the times can be appended; the exam
            // therefore lies ahead when the student's delete is tried.
            string day = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd ");
            p = b.PostBack(p, F("txtExamName", "考" + tag, "txtStartTime", day + "08:00:00", "txtEndTime", day + "10:00:00", "btn_Save", "下一步"));
            // Academy, speciality and class 2 (AddStudent's ClassDrop) are each posted in turn, so
            // the page lists the student to add.
            p = b.PostBack(b.PostBack(b.PostBack(p, F("DropAcademy", academy), "DropAcademy"), F("DropSpe", academy), "DropSpe"), F("DropClass", "2"), "DropClass");
            var f = F("ButInsert", "添加考生");
            // Tick gets the field set f, the page and the user; the post-back that follows sends f
            // with ButInsert.
            Browser.Tick(f, p, user);
            // The student's row in the answer shows the insert took place.
            Row(b.PostBack(p, f), user);
            list = Academy(b, list, academy, academy);
            StringAssert.Contains(b.Follow(list, Link(list, user, "Del")).Html, "该学生还有未完成的考试,现在不能删除");

            // The exam goes by its id with its students' rows, whatever other exam a where or del parameter names; then the student can go.
            var exams = b.PostBack(b.Follow(list, "admin_Exam.aspx"), F("Subject_Id", subject), "Subject_Id");
            // A second exam, 试 + tag, is added for the same subject so that the extra parameters
            // have another exam to name.
            b.PostBack(b.PostBack(exams, F("btn_Exam_Add", "添加考试")), F("txtExamName", "试" + tag, "txtStartTime", day + "08:00:00", "txtEndTime", day + "10:00:00", "btn_Save", "下一步"));
            exams = b.PostBack(b.Follow(list, "admin_Exam.aspx"), F("Subject_Id", subject), "Subject_Id");
            // Exam_id of the second exam, taken from its row's link.
            string other = Regex.Match(Row(exams, "试" + tag), @"Exam_id=(\d+)").Groups[1].Value;
            // The first exam's Del link is extended with URL-escaped where and del parameters that
            // both name the second exam; the checks after it expect only the first exam to go.
            exams = b.Follow(exams, Link(exams, "考" + tag, "Del") + "&where=" + Uri.EscapeDataString("Exam where Exam_id=" + other) + "&del=" + Uri.EscapeDataString("ExamStu where Exam_id=" + other));
            Assert.IsFalse(exams.Html.Contains("考" + tag));
            Row(exams, "试" + tag);
            // With its exam gone, the student's Del now succeeds and no cell starts with the user.
            Assert.IsFalse(b.Follow(list, Link(list, user, "Del")).Html.Contains("<td>" + user));
        }

        /// <summary>Del.aspx deletes the subject or question whose id it gets, whatever other row a where or del parameter names.</summary>
        [TestMethod]
        public void DelTakesOnlyItsRow()
        {
            // Adds two subjects and two essay questions, then deletes one of each with extra
            // parameters that name the other.
            using var b = new Browser();
            string tag = ExamSite.Unique("");
            var list = Open(b, "admin_Subject.aspx");
            // Subjects 甲 and 乙 are added in turn, each through an add post-back and a save
            // post-back.
            foreach (string n in new[] { "甲", "乙" }) list = b.PostBack(b.PostBack(list, F("btn_Add", "添加科目")), F("Name", n + tag, "btn_Save", "保存"));
            string subject = Regex.Match(Row(list, "乙" + tag), @"id=(\d+)").Groups[1].Value;
            // The 甲 row's Del link gets a where parameter naming 乙's id; 乙 must remain.
            list = b.Follow(list, Link(list, "甲" + tag, "Del") + "&where=" + Uri.EscapeDataString("Subject where Subject_Id=" + subject));
            Assert.IsFalse(list.Html.Contains("甲" + tag));
            Row(list, "乙" + tag);

            var bank = b.Follow(list, "admin_ExamPaper.aspx");
            // The id of the 问答题 kind is read from the bank's drop-down rather than fixed.
            string essay = bank.SelectOptions("DropQuestion").Single(o => o.Text == "问答题").Value;
            foreach (string n in new[] { "问", "答" })
                list = b.PostBack(b.PostBack(bank, F("Subject_Id", subject, "DropQuestion", essay, "ButAdd", "添加试题")), F("Content", n + tag, "Answer", "略", "txtScore", "10", "btn_Save", "保存"));
            string other = Regex.Match(Row(list, "答" + tag), @"Question_id=(\d+)").Groups[1].Value;
            // The 问 row's Del link carries a del parameter naming the 答 question, which must
            // remain.
            list = b.Follow(list, Link(list, "问" + tag, "Del") + "&del=" + Uri.EscapeDataString("Question where Question_id=" + other));
            Assert.IsFalse(list.Html.Contains("问" + tag));
            Row(list, "答" + tag);
        }

        /// <summary>
        /// Adds a teacher with Limit_Id 2, checks the edit form, renames the teacher, then signs in
        /// with the new account.
        /// </summary>
        [TestMethod]
        public void Teachers()
        {
            using var b = new Browser();
            string user = ExamSite.Unique("t");
            var edit = b.PostBack(Open(b, "admin_teacher.aspx"), F("btn_Add", "添加"));
            // The options are sorted before comparing, so only the set of values 1 and 2 matters,
            // not their order.
            CollectionAssert.AreEqual(new[] { "1", "2" }, edit.SelectOptions("Limit_Id").Select(o => o.Value).OrderBy(v => v).ToArray());
            var list = b.PostBack(edit, F("Name", "赵老师", "User_Id", user, "Pwd", "pw" + user, "Sex", "1", "Limit_Id", "2", "btn_Save", "保存"));
            StringAssert.Contains(Row(list, user), "教师");
            edit = b.Follow(list, Link(list, user, "admin_teacher_Edit"));
            Assert.AreEqual("1", edit.SelectOptions("Sex").Single(o => o.Selected).Value);
            Assert.AreEqual("2", edit.SelectOptions("Limit_Id").Single(o => o.Selected).Value);
            // Only the name and the save button are sent; the row still shows the sex saved when
            // the teacher was added.
            list = b.PostBack(edit, F("Name", "钱老师", "btn_Save", "保存"));
            StringAssert.Contains(Row(list, user), "钱老师");
            StringAssert.Contains(Row(list, user), "男");
            // Signing in with the first argument "2" and the new credentials lands on
            // /Exam/Index.aspx.
            Assert.AreEqual("/Exam/Index.aspx", ExamSite.SignIn(b, "2", user, "pw" + user).Url.AbsolutePath);
        }
    }
}
