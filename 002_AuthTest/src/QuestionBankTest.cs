using static AuthTest.ExamSite;
using System.Net;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The question bank, its four editors, and test papers composed by hand and automatically, from the staff home.</summary>
    [TestClass]
    public class QuestionBankTest
    {

        /// <summary>Signs in from a new browser and makes a subject through its page; then opens the question bank from the
        /// staff home, whose type list starts with the four basic types (single, multiple, blank, essay) the database holds.</summary>
        static (Browser B, WebPage Bank, string Subject, string[] Types) Setup(string tag)
        {
            var b = new Browser();
            var home = ExamSite.SignIn(b, "1", ExamSite.Admin, ExamSite.AdminPwd);
            b.PostBack(b.PostBack(b.Follow(home, "Modules/Sys/admin_Subject.aspx"), F("btn_Add", "添加科目")), F("Name", "科" + tag, "btn_Save", "保存"));
            var bank = b.Follow(home, "Modules/Sys/admin_ExamPaper.aspx");
            var types = new[] { "单选题", "多选题", "填空题", "问答题" }.Select(k => bank.SelectOptions("DropQuestion").Single(o => o.Text == k).Value).ToArray();
            return (b, bank, bank.SelectOptions("Subject_Id").Single(o => o.Text == "科" + tag).Value, types);
        }

        /// <summary>Picks the subject and type in the bank, presses "add", fills the editor it leads to and saves.</summary>
        static WebPage Add(Browser b, WebPage bank, string subject, string type, Dictionary<string, string> f)
        {
            var ed = b.PostBack(bank, F("Subject_Id", subject, "DropQuestion", type, "ButAdd", "添加试题"));
            f["btn_Save"] = "保存";
            return b.PostBack(ed, f);
        }

        [TestMethod]
        public void QuestionsOfEachKind()
        {
            string tag = ExamSite.Unique("");
            var (b, bank, s, t) = Setup(tag);
            StringAssert.Contains(b.PostBack(bank, F("Subject_Id", "点击这里添加科目选项.."), "Subject_Id").Url.PathAndQuery, "admin_Subject.aspx?ButType=1");
            StringAssert.Contains(b.PostBack(bank, F("DropQuestion", "添加题型.."), "DropQuestion").Url.PathAndQuery, "admin_QuestionType.aspx?ButType=1");

            var list = Add(b, bank, s, t[0], F("Content", "单" + tag, "SelA", "一", "SelB", "二", "SelC", "三", "Type_Id", "C", "txtScore", "5", "DropDif", "3"));
            StringAssert.Contains(list.Url.PathAndQuery, "admin_ExamPaper.aspx?Subject_Id=" + s + "&TypeId=" + t[0]);
            // Edit (three options): the stored answer and difficulty are preselected; the new text and answer show in the question view.
            var ed = b.Follow(list, Href(Row(list, "单" + tag), "admin_ExamPaper_Single_Select_Edit"));
            Assert.AreEqual("C", ed.SelectOptions("Type_Id").Single(o => o.Selected).Value);
            Assert.AreEqual("3", ed.SelectOptions("DropDif").Single(o => o.Selected).Value);
            StringAssert.Contains(b.PostBack(ed, F("Content", "单改" + tag, "Type_Id", "B", "btn_Save", "保存")).Html, "returnValue='1'");
            list = b.Get(list.Url.PathAndQuery);
            StringAssert.Contains(b.Follow(list, Href(Row(list, "单改" + tag), "admin_SeeQuestion")).Text, "正确答案:B");

            // Multiple choice with six options, E among the answers.
            ed = b.PostBack(b.PostBack(bank, F("Subject_Id", s, "DropQuestion", t[1], "ButAdd", "添加试题")), F("DropAnswer", "6"), "DropAnswer");
            list = b.PostBack(ed, F("Content", "多" + tag, "SelA", "甲", "SelB", "乙", "SelC", "丙", "SelD", "丁", "SelE", "戊", "SelF", "己",
                "AnswerA", "on", "AnswerE", "on", "txtScore", "6", "DropDif", "3", "btn_Save", "保存"));
            var see = b.Follow(list, Href(Row(list, "多" + tag), "admin_SeeQuestion")).Text;
            StringAssert.Contains(see, "正确答案:A;E;");
            StringAssert.Contains(see, "F: 己");
            // Edited so that E alone is right, it saves (the stored difficulty is preselected).
            ed = b.Follow(list, Href(Row(list, "多" + tag), "admin_ExamPaper_Select_Edit"));
            Assert.AreEqual("3", ed.SelectOptions("DropDif").Single(o => o.Selected).Value);
            StringAssert.Contains(b.PostBack(ed, F("AnswerA", null, "btn_Save", "保存")).Html, "returnValue='1'");
            StringAssert.Contains(b.Follow(list, Href(Row(list, "多" + tag), "admin_SeeQuestion")).Text, "正确答案:E;");

            Row(Add(b, bank, s, t[2], F("Content", "填" + tag, "Answer", "北京", "txtScore", "3")), "填" + tag);
            list = Add(b, bank, s, t[3], F("Content", "问" + tag, "Answer", "略", "txtScore", "10"));
            // The print view lists the subject's questions under their basic kinds.
            var print = b.Follow(list, Href(list.Html, "ExamPaper.aspx")).Text;
            StringAssert.Matches(print, new Regex("单选题.*单改" + tag + ".*多选题.*多" + tag + ".*填空题.*填" + tag + ".*问答题.*问" + tag, RegexOptions.Singleline));
            StringAssert.Contains(b.PostBack(b.Get("/Exam/Modules/Sys/htmleditor.aspx"), F("Button2", "关闭")).Html, "<script>window.close();</script>");
            // Delete through Del.aspx.
            list = b.Follow(list, Href(Row(list, "问" + tag), "Del.aspx"));
            Assert.IsFalse(list.Html.Contains("问" + tag));
            b.Dispose();
        }

        [TestMethod]
        public void PapersByHand()
        {
            string tag = ExamSite.Unique(""), name = "卷" + tag;
            var (b, bank, s, t) = Setup(tag);
            Add(b, bank, s, t[0], F("Content", "单" + tag, "SelA", "一", "SelB", "二", "Type_Id", "A", "txtScore", "5"));
            var papers = b.Follow(b.Get("/Exam/Index.aspx"), "Modules/Sys/admin_Paper.aspx");
            var pq = b.PostBack(b.PostBack(papers, F("btn_Paper_Add", "添加试卷")),
                F("txtPaperName", name, "txtPapertime", "60", "ddlSubject", s, "txtFounder", "王", "rbPaperQuestion", "1", "btnAdd", "下一步"));
            string id = Regex.Match(pq.Url.Query, @"\bid=(\d+)").Groups[1].Value;
            // Pick the question from the pool of its type with a score of its own.
            pq = b.PostBack(pq, F("ddlTypeID", t[0]), "ddlTypeID");
            var f = F(Browser.Name(Row(pq, "单" + tag), "txtScore"), "7");
            pq = b.PostBack(pq, f, Cmd(pq, "单" + tag, "添加"));
            StringAssert.Contains(pq.Html, "id=\"lblQCount\">1<");
            StringAssert.Contains(Row(pq, "单" + tag), ">7<");
            var list = b.PostBack(pq, F("btnsave", "完成"));
            StringAssert.Matches(Row(list, name), new Regex(">1</td>\\s*<td>7<"));
            // A question on a paper cannot be deleted.
            var ql = b.Get("/Exam/Modules/Sys/admin_ExamPaper.aspx?Subject_Id=" + s + "&TypeId=" + t[0]);
            StringAssert.Contains(b.Follow(ql, Href(Row(ql, "单" + tag), "Del.aspx")).Html, "该试题已经被使用了");

            var view = b.Follow(list, Href(Row(list, name), "PaperQuestionSee.aspx"));
            StringAssert.Contains(view.Text, "单" + tag + " (7分)");
            Assert.AreEqual("/Exam/Modules/Sys/admin_Paper.aspx", b.PostBack(view, F("Button1", "返回")).Url.AbsolutePath);
            // Opened from a bookmark (no referring page), the view shows too and 返回 leads to the paper list.
            using (var nb = new Browser())
            {
                ExamSite.SignIn(nb, "1", ExamSite.Admin, ExamSite.AdminPwd);
                var again = nb.Get(view.Url.PathAndQuery);
                StringAssert.Contains(again.Text, "单" + tag + " (7分)");
                Assert.AreEqual("/Exam/Modules/Sys/admin_Paper.aspx", nb.PostBack(again, F("Button1", "返回")).Url.AbsolutePath, true);
            }
            // Change the paper's score for the question; back on the list, its page is kept.
            var edit = b.PostBack(list, null, Cmd(list, name, "编辑试题"));
            edit = b.PostBack(edit, F(Browser.Name(edit.Html, "txtscore"), "9", "btnSave", "保存"));
            StringAssert.Contains(edit.Html, "id=\"lblScore\">9<");
            list = b.PostBack(edit, F("Button1", "返回"));
            StringAssert.Contains(list.Url.Query, "pageid=1");
            StringAssert.Matches(Row(list, name), new Regex(">1</td>\\s*<td>9<"));
            // Edit the paper itself (the dialog), then delete it.
            var dlg = b.Follow(list, "admin_Paper.aspx?paperid=" + id);
            StringAssert.Contains(b.PostBack(dlg, F("txtPaperName", name + "改", "btnEdit", "保存")).Html, "returnValue='1'");
            list = b.Get(list.Url.PathAndQuery);
            list = b.PostBack(list, null, Cmd(list, name + "改", "删除"));
            Assert.IsFalse(list.Html.Contains(name));
            b.Dispose();
        }

        [TestMethod]
        public void PaperComposedAutomatically()
        {
            string tag = ExamSite.Unique(""), name = "自" + tag;
            var (b, bank, s, t) = Setup(tag);
            Add(b, bank, s, t[1], F("Content", "多" + tag, "SelA", "甲", "SelB", "乙", "SelC", "丙", "SelD", "丁", "AnswerB", "on", "txtScore", "4"));
            var p = b.PostBack(b.PostBack(b.Follow(b.Get("/Exam/Index.aspx"), "Modules/Sys/admin_Paper.aspx"), F("btn_Paper_Add", "添加试卷")),
                F("txtPaperName", name, "txtPapertime", "30", "ddlSubject", s, "txtFounder", "王", "rbPaperQuestion", "0", "btnAdd", "下一步"));
            // One step per question type: one question of the multiple-choice type at 6 points, none of the others.
            for (int i = 1; ; i++)
            {
                StringAssert.Contains(p.Text, "第" + i + "步");
                string button = Browser.Name(p.Html, "btnNext");
                var f = F(button == "" ? Browser.Name(p.Html, "btAchieve") : button, "x");
                if (Regex.IsMatch(p.Html, "lbltypename\">[^<]*多选题<")) { f[Browser.Name(p.Html, "txtCount")] = "1"; f[Browser.Name(p.Html, "txtScore")] = "6"; }
                p = b.PostBack(p, f);
                if (button == "") break;
            }
            StringAssert.Matches(Row(p, name), new Regex(">1</td>\\s*<td>6<"));
            b.Dispose();
        }
    }
}
