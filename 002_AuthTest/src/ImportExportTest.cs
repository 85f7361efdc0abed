/*
 * Exercises the site's Excel user import and export over HTTP. Export posts a page's export button
 * and downloads the resulting .xlsx. Heads maps header text to a column index, so AddRow and
 * direct cell edits can change the sheet by header name. Bytes and Import then post the sheet back
 * through the upload control. The replace-all tests snapshot the Portal SQLite database with
 * CopyDb before importing and restore it in finally, because such an import rewrites users that
 * later sign-ins depend on. The candidate test instead builds a four-column workbook from scratch.
 */
using Microsoft.Data.Sqlite;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace AuthTest
{
    /// <summary>Users to Excel and back (admin/admin and Dotnet/Admin), and exam candidates from Excel (Vote/Admin).</summary>
    [TestClass]
    public class ImportExportTest
    {
        /// <summary>Presses the export button of the page and reads the .xlsx file it leads to.</summary>
        static IWorkbook Export(Browser b, string url)
        {
            var page = b.Get(url);
            // The postback's final URL must be the generated .xlsx file, so the check fails if the
            // page answered with HTML instead.
            var file = b.PostBack(page, new Dictionary<string, string> { ["Button1"] = "导出Excel" });
            StringAssert.EndsWith(file.Url.AbsolutePath, ".xlsx");
            using var http = new HttpClient();
            // The file is fetched by a new HttpClient rather than through the Browser, and .Result
            // blocks until the download completes.
            return new XSSFWorkbook(new MemoryStream(http.GetByteArrayAsync(file.Url).Result));
        }

        static byte[] Bytes(IWorkbook book)
        {
            using var m = new MemoryStream();
            // Writing with leaveOpen set to true keeps the stream usable after the call; the
            // resulting bytes are what Import uploads.
            book.Write(m, true);
            return m.ToArray();
        }

        /// <summary>The column index of each header of the first sheet.</summary>
        static Dictionary<string, int> Heads(IWorkbook book) =>
            book.GetSheetAt(0).GetRow(0).Cells.ToDictionary(c => c.StringCellValue, c => c.ColumnIndex);

        static IRow AddRow(IWorkbook book, Dictionary<string, string> values)
        {
            var sheet = book.GetSheetAt(0); var h = Heads(book);
            // The row goes after LastRowNum, the last used index. Columns not named in values get
            // no cell at all, which is how a row without a password is produced.
            var row = sheet.CreateRow(sheet.LastRowNum + 1);
            // A key that is not a header text throws KeyNotFoundException from the Heads map.
            foreach (var kv in values) row.CreateCell(h[kv.Key]).SetCellValue(kv.Value);
            return row;
        }

        static WebPage Import(Browser b, string url, byte[] xlsx, bool replaceAll = false)
        {
            var page = b.Get(url);
            var f = new Dictionary<string, string> { ["Button1"] = "导入" };
            // cb_del is posted as a checked checkbox, which selects replacing all users instead of
            // adding to them; the upload is always named users.xlsx.
            if (replaceAll) f["cb_del"] = "on";
            return b.PostBackFiles(page, f, ("FileUpload1", "users.xlsx", xlsx));
        }

        [TestMethod]
        public void UsersExportedAndImportedBack()
        {
            using var b = new Browser();
            // Every export and import page below is reached as manager, signed in with
            // ExamSite.NewPwd.
            ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
            string a = ExamSite.Unique("xa"), c = ExamSite.Unique("xc");

            var book = Export(b, "/admin/admin/UserExportData.aspx?types=users");
            var h = Heads(book);
            // Rows 1..LastRowNum skip the header row 0; with LastRowNum 4 that is rows 1 to 4. The
            // exported sheet must already list manager.
            Assert.IsTrue(Enumerable.Range(1, book.GetSheetAt(0).LastRowNum).Any(r => book.GetSheetAt(0).GetRow(r).GetCell(h["用户名"]).StringCellValue == "manager"));
            AddRow(book, new() { ["用户名"] = a, ["密码"] = "pw7788", ["显示名"] = "甲" });
            // c gets no password cell, and the sign-in check below expects the default 123456 for
            // it.
            AddRow(book, new() { ["用户名"] = c, ["显示名"] = "丙" });
            StringAssert.Contains(Import(b, "/admin/admin/UserImportData.aspx?types=users", Bytes(book)).Html, "操作成功");
            // A sign-in counts as successful when it does not end on the NewLogon path.
            using (var u = new Browser()) Assert.AreNotEqual(ExamSite.NewLogon, ExamSite.NewSignIn(u, a, "pw7788").Url.AbsolutePath);
            using (var u = new Browser()) Assert.AreNotEqual(ExamSite.NewLogon, ExamSite.NewSignIn(u, c, "123456").Url.AbsolutePath, "no password gives the default");

            book = Export(b, "/Dotnet/Admin/User_Export_Data.aspx?types=users");
            h = Heads(book);
            var sheet = book.GetSheetAt(0);
            // Single throws if c is missing or listed twice, so the Dotnet export must contain
            // exactly one row for the user just imported.
            var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(r => r.GetCell(h["用户名"]).StringCellValue == c);
            row.GetCell(h["显示名"]).SetCellValue("丙改");
            StringAssert.Contains(Import(b, "/Dotnet/Admin/UserImportData.aspx?types=users", Bytes(book)).Html, "操作成功");
            var list = b.Get("/ServiceDesk/Admin/UserLists.aspx");
            // Browser.Name resolves the search box's full control name; the last argument names
            // the link button that raises the postback.
            list = b.PostBack(list, new Dictionary<string, string> { [Browser.Name(list, "txt_username")] = c }, "ctl00$ContentPlaceHolder1$lb_search");
            StringAssert.Contains(ExamSite.Row(list, c), "丙改");
        }

        /// <summary>Copies a SQLite database through the online backup, which the stand-in's open connections see at once.</summary>
        static void CopyDb(string from, string to)
        {
            // Pooling=False makes disposal close the file handle at once instead of leaving a
            // pooled connection on it.
            using var src = new SqliteConnection("Data Source=" + from + ";Pooling=False");
            using var dst = new SqliteConnection("Data Source=" + to + ";Pooling=False");
            // BackupDatabase overwrites the whole target database with the source's contents.
            src.Open(); src.BackupDatabase(dst);
        }

        /// <summary>Where the user lands after signing in (or at the page, if given).</summary>
        static string SignedInAt(string user, string pwd, string url = null)
        {
            using var u = new Browser();
            var page = ExamSite.NewSignIn(u, user, pwd);
            // Without url, the page reached by sign-in decides the result; with url, a redirect to
            // logon shows the user lacks access to that page.
            return (url == null ? page : u.Get(url)).Url.AbsolutePath;
        }

        /// <summary>Replacing all users empties the users and the roles and gives them new uids, which the seeded data
        /// and the other tests rest on: the test keeps the Portal database and puts it back.</summary>
        [TestMethod]
        public void UsersReplacedByImport()
        {
            // GetTempFileName creates an empty file, which the backup then overwrites.
            string saved = Path.GetTempFileName(), import = "/admin/admin/UserImportData.aspx?types=users";
            // The snapshot is taken before any change, so the finally block can put the exact
            // database back even when an assertion fails.
            CopyDb(TestEnv.PortalDb, saved);
            try
            {
                using var b = new Browser();
                ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
                string user = ExamSite.Unique("xr");
                var book = Export(b, "/admin/admin/UserExportData.aspx?types=users");
                var h = Heads(book); var sheet = book.GetSheetAt(0);
                // Renaming student2's row drops that user from the sheet while keeping every other
                // exported user.
                var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(r => r.GetCell(h["用户名"]).StringCellValue == "student2");
                row.GetCell(h["用户名"]).SetCellValue(user);
                // CreateCell replaces whatever cell the export left in that column.
                row.CreateCell(h["密码"]).SetCellValue("pw9900");
                StringAssert.Contains(Import(b, import, Bytes(book), true).Html, "系统将自动建立admin");

                Assert.AreEqual(ExamSite.NewLogon, SignedInAt("student2", ExamSite.NewPwd), "a user left out of the sheet is gone");
                Assert.AreNotEqual(ExamSite.NewLogon, SignedInAt(user, "pw9900"));
                foreach (var seeded in new[] { "manager", "teacher", "student1" })
                    Assert.AreNotEqual(ExamSite.NewLogon, SignedInAt(seeded, ExamSite.NewPwd), seeded + " keeps the default password");
                // manager can still sign in, but the import page sends it to logon because its
                // role is gone.
                Assert.AreEqual(ExamSite.NewLogon, SignedInAt("manager", ExamSite.NewPwd, import), "the roles are emptied");
                // Only admin still reaches the import page.
                Assert.AreEqual("/admin/admin/UserImportData.aspx", SignedInAt("admin", ExamSite.NewPwd, import), "admin is made an administrator");
                Assert.AreEqual(System.Net.HttpStatusCode.OK, b.Get("/admin/admin/usertb_qywx.aspx?from=exe").Status, "the WeChat Work sync copies admin's empty department");
            }
            finally
            {
                CopyDb(saved, TestEnv.PortalDb);
                File.Delete(saved);
            }
        }

        /// <summary>A sheet lacking a column, imported to replace all users, is refused before any user is removed.</summary>
        [TestMethod]
        public void ReplacingImportLackingAColumnKeepsTheUsers()
        {
            using var b = new Browser();
            ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
            var book = Export(b, "/admin/admin/UserExportData.aspx?types=users");
            // Renaming one header leaves a required column missing, while every data row is kept.
            book.GetSheetAt(0).GetRow(0).GetCell(Heads(book)["自我简介"]).SetCellValue("简介");
            // The snapshot is taken after the export but before either import, so the users can be
            // restored if the refusal does not happen.
            string saved = Path.GetTempFileName();
            CopyDb(TestEnv.PortalDb, saved);
            try
            {
                foreach (var import in new[] { "/admin/admin/UserImportData.aspx?types=users", "/Dotnet/Admin/UserImportData.aspx?types=users" })
                {
                    // Each import page must show the missing-column message, and student2 still
                    // signing in afterwards shows that no user was deleted.
                    StringAssert.Contains(Import(b, import, Bytes(book), true).Html, "导入文件缺少列");
                    Assert.AreNotEqual(ExamSite.NewLogon, SignedInAt("student2", ExamSite.NewPwd), import);
                }
            }
            finally
            {
                CopyDb(saved, TestEnv.PortalDb);
                File.Delete(saved);
            }
        }

        [TestMethod]
        public void CandidatesImportedFromExcel()
        {
            using var b = new Browser();
            ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
            string name = ExamSite.Unique("考生"), code = ExamSite.Unique("K");
            // The candidate workbook has header row 0 and a single data row 1.
            var book = new XSSFWorkbook(); var sheet = book.CreateSheet();
            string[] head = { "姓名", "员工号", "部门", "密码" }, row = { name, code, "二班", "pw5" };
            // The ?? creates rows 0 and 1 on the first pass and reuses them for the other three
            // columns.
            for (int i = 0; i < 4; i++) { (sheet.GetRow(0) ?? sheet.CreateRow(0)).CreateCell(i).SetCellValue(head[i]); (sheet.GetRow(1) ?? sheet.CreateRow(1)).CreateCell(i).SetCellValue(row[i]); }
            var page = b.Get("/Vote/Admin/Vote_Users_Imports.aspx");
            page = b.PostBackFiles(page, new Dictionary<string, string> { ["Button1"] = "导入" }, ("fudExcel", "c.xlsx", Bytes(book)));
            StringAssert.Contains(page.Html, "导入成功");
            // Row finds the candidate by name and code, and that row must show the department 二班.
            StringAssert.Contains(ExamSite.Row(b.Get("/Exam/tech/exam_users.aspx"), name, code), "二班");

            // replacing all candidates with a sheet that lacks the password column fails and keeps them
            sheet.GetRow(0).GetCell(3).SetCellValue("口令");
            // The response is not checked; only the candidate list afterwards shows whether the
            // refused import kept the data.
            b.PostBackFiles(b.Get("/Vote/Admin/Vote_Users_Imports.aspx"), new Dictionary<string, string> { ["Button1"] = "导入", ["cb_del"] = "on" }, ("fudExcel", "d.xlsx", Bytes(book)));
            StringAssert.Contains(ExamSite.Row(b.Get("/Exam/tech/exam_users.aspx"), name, code), "二班");
        }
    }
}
