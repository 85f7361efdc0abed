/*
 * Drives the WelroVex example page through a Browser: each test gets the page, posts it back with
 * chosen form fields or an event target, and reads the result out of the rendered HTML with
 * regular expressions. Span and Listed read labels and the upload box's file list, while Upload
 * and Delete press the upload control's buttons. Uploaded files are saved under random names, so
 * the tests learn those names from the uploadValue label and check the files in the example folder
 * on disk. The upload test deletes what it uploaded, which leaves the folder as it found it.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The WelroVex controls through their example page: pager over 1..95 (10 a page), rich text box,
    /// upload box (several files, random names, at most 1000 bytes, txt only).</summary>
    [TestClass]
    public class WelroVexTest
    {
        const string Example = "/WelroVex/Default.aspx";
        /// <summary>
        /// The saved names shown in the uploadValue label are relative to this folder, so joining
        /// the two gives the file on disk.
        /// </summary>
        static readonly string Folder = Path.Combine(TestEnv.RepoRoot, "003_WelroVex", "example");

        /// <summary>The text of the element with the given id (a Label's span).</summary>
        static string Span(WebPage page, string id) =>
            WebUtility.HtmlDecode(Regex.Match(page.Html, @"id=""" + id + @"""[^>]*>(.*?)</span>").Groups[1].Value);

        /// <summary>
        /// Texts of the upload box's list in page order; these are the names as uploaded, while
        /// Delete posts the matching option's value instead.
        /// </summary>
        static List<string> Listed(WebPage page) => page.SelectOptions("ddl_View").Select(o => o.Text).ToList();

        [TestMethod]
        public void PagerShowsTheChosenPagesNumbers()
        {
            using var b = new Browser();
            var page = b.Get(Example);
            Assert.AreEqual("1 2 3 4 5 6 7 8 9 10", Span(page, "numbers"));
            // The pager posts back with event argument "3": page 3 at 10 a page covers (3 - 1) x
            // 10 + 1 = 21 up to 30.
            page = b.PostBack(page, null, "pager", "3");
            Assert.AreEqual("21 22 23 24 25 26 27 28 29 30", Span(page, "numbers"));
            // Page 10 is the last one and is short: 95 items leave only 91 to 95.
            page = b.PostBack(page, null, "pager", "10");
            Assert.AreEqual("91 92 93 94 95", Span(page, "numbers"));
        }

        [TestMethod]
        public void RichTextsHiddenFieldComesBackAsText()
        {
            using var b = new Browser();
            var page = b.Get(Example);
            // The editor's script reads and writes the hidden field by its id.
            var field = Regex.Match(page.Html, @"<input[^>]*name=""editor\$RichTextBox""[^>]*>").Value;
            // The id is taken from the rendered input rather than assumed, so the script must name
            // the id the field really renders with.
            StringAssert.Contains(page.Html, "getElementById('" + WebPage.Attr(field, "id") + "')");
            // Only source mode copies the frame's text into it (preview would drop the markup), and a wma file gets one player.
            StringAssert.Matches(page.Html, new Regex(@"else if\(EditMode==""SOURCE""\)\s*\{\s*document\.getElementById\('\w+'\)\.value = idEdit\.document\.body\.innerText"));
            StringAssert.Matches(page.Html, new Regex(@"case ""wma"":\s*inserObject\('mp',url\);\s*break;"));
            // The markup posted in the hidden field comes back unchanged; Span decodes the label,
            // so the label holds it HTML-encoded.
            page = b.PostBack(page, new Dictionary<string, string> { ["editor$RichTextBox"] = "<p>Hello <b>world</b></p>", ["show"] = "Show" });
            Assert.AreEqual("<p>Hello <b>world</b></p>", Span(page, "richText"));
            // The first text, set by the server, cleared by the user.
            Assert.AreEqual("First", WebPage.Attr(field, "value"));
            // A fresh page starts with "First" in the field; posting an empty value must give an
            // empty label rather than the server's first text.
            Assert.AreEqual("", Span(b.PostBack(b.Get(Example), new Dictionary<string, string> { ["editor$RichTextBox"] = "", ["show"] = "Show" }), "richText"));
        }

        /// <summary>
        /// The button counts as enabled when its input has no disabled attribute at all.
        /// </summary>
        static bool CanUpload(WebPage page) =>
            WebPage.Attr(Regex.Match(page.Html, @"<input[^>]*name=""upload\$btn_Up""[^>]*>").Value, "disabled") == null;

        /// <summary>Picks a file and presses the upload button, which must be enabled for a browser to press it.</summary>
        static WebPage Upload(Browser b, WebPage page, string name, string content)
        {
            Assert.IsTrue(CanUpload(page), "the upload button is disabled");
            // upload$ctl01 is the file input, and the caption posted is the button's own value,
            // which makes the postback count as its click.
            return b.PostBackFiles(page, new Dictionary<string, string> { ["upload$btn_Up"] = "上传" },
                ("upload$ctl01", name, Encoding.UTF8.GetBytes(content)));
        }

        /// <summary>
        /// Picks the option by its shown text and posts that option's value together with the
        /// delete button; Single fails the test if the text is missing or listed twice.
        /// </summary>
        static WebPage Delete(Browser b, WebPage page, string listed) =>
            b.PostBack(page, new Dictionary<string, string>
            {
                ["upload$ddl_View"] = page.SelectOptions("ddl_View").Single(o => o.Text == listed).Value, ["upload$btn_Del"] = "删除"
            });

        [TestMethod]
        public void UploadSavesAndListsFilesAndDeleteRemovesThem()
        {
            using var b = new Browser();
            var page = Upload(b, b.Get(Example), "a.txt", "alpha");
            page = Upload(b, page, "b.txt", "beta");
            Assert.AreEqual("文件上传成功!", Span(page, "upload_lbl_Msg"));
            // The list keeps upload order, and each upload adds to it.
            CollectionAssert.AreEqual(new[] { "a.txt", "b.txt" }, Listed(page));
            // uploadText holds the paths under downloads/ by their uploaded names, joined by
            // commas, while uploadValue holds the random names actually saved.
            Assert.AreEqual("downloads/a.txt,downloads/b.txt", Span(page, "uploadText"));
            var saved = Span(page, "uploadValue").Split(',');
            Assert.AreEqual("alpha", File.ReadAllText(Path.Combine(Folder, saved[0])));
            Assert.AreEqual("beta", File.ReadAllText(Path.Combine(Folder, saved[1])));

            page = Delete(b, page, "a.txt");
            // Deleting removes only the chosen file from disk; the other one stays.
            Assert.IsFalse(File.Exists(Path.Combine(Folder, saved[0])));
            Assert.IsTrue(File.Exists(Path.Combine(Folder, saved[1])));
            CollectionAssert.AreEqual(new[] { "b.txt" }, Listed(page));
            Assert.AreEqual("downloads/b.txt", Span(page, "uploadText"));
            Assert.AreEqual(saved[1], Span(page, "uploadValue"));
            // After a delete in several-files mode the upload button is still enabled.
            Assert.IsTrue(CanUpload(page));

            page = Delete(b, page, "b.txt");
            Assert.IsFalse(File.Exists(Path.Combine(Folder, saved[1])));
            Assert.AreEqual(0, Listed(page).Count);
            Assert.AreEqual("", Span(page, "uploadValue"));
        }

        [TestMethod]
        public void UploadRefusesTooBigOrWrongTypeFiles()
        {
            using var b = new Browser();
            // 1001 ASCII characters make 1001 UTF-8 bytes, one more than the limit of 1000.
            var page = Upload(b, b.Get(Example), "big.txt", new string('x', 1001));
            Assert.AreEqual("请上传小于1000字节文件!", Span(page, "upload_lbl_Msg"));
            // An extension of "tx" is refused as a wrong type, even though it is a prefix of
            // "txt".
            page = Upload(b, page, "note.tx", "x");
            Assert.AreEqual("请上传txt类型的文件!", Span(page, "upload_lbl_Msg"));
            // Neither refused file was saved or listed.
            Assert.AreEqual("", Span(page, "uploadValue"));
            Assert.AreEqual(0, Listed(page).Count);
        }
    }
}
