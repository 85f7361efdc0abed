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
            var file = b.PostBack(page, new Dictionary<string, string> { ["Button1"] = "导出Excel" });
            StringAssert.EndsWith(file.Url.AbsolutePath, ".xlsx");
            using var http = new HttpClient();
            return new XSSFWorkbook(new MemoryStream(http.GetByteArrayAsync(file.Url).Result));
        }

        static byte[] Bytes(IWorkbook book)
        {
            using var m = new MemoryStream();
            book.Write(m, true);
            return m.ToArray();
        }

        /// <summary>The column index of each header of the first sheet.</summary>
        static Dictionary<string, int> Heads(IWorkbook book) =>
            book.GetSheetAt(0).GetRow(0).Cells.ToDictionary(c => c.StringCellValue, c => c.ColumnIndex);

        static IRow AddRow(IWorkbook book, Dictionary<string, string> values)
        {
            var sheet = book.GetSheetAt(0); var h = Heads(book);
            var row = sheet.CreateRow(sheet.LastRowNum + 1);
            foreach (var kv in values) row.CreateCell(h[kv.Key]).SetCellValue(kv.Value);
            return row;
        }

        static WebPage Import(Browser b, string url, byte[] xlsx, bool replaceAll = false)
        {
            var page = b.Get(url);
            var f = new Dictionary<string, string> { ["Button1"] = "导入" };
            if (replaceAll) f["cb_del"] = "on";
            return b.PostBackFiles(page, f, ("FileUpload1", "users.xlsx", xlsx));
        }

        [TestMethod]
        public void UsersExportedAndImportedBack()
        {
            using var b = new Browser();
            ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
            string a = ExamSite.Unique("xa"), c = ExamSite.Unique("xc");

            var book = Export(b, "/admin/admin/UserExportData.aspx?types=users");
            var h = Heads(book);
            Assert.IsTrue(Enumerable.Range(1, book.GetSheetAt(0).LastRowNum).Any(r => book.GetSheetAt(0).GetRow(r).GetCell(h["用户名"]).StringCellValue == "manager"));
            AddRow(book, new() { ["用户名"] = a, ["密码"] = "pw7788", ["显示名"] = "甲" });
            AddRow(book, new() { ["用户名"] = c, ["显示名"] = "丙" });
            StringAssert.Contains(Import(b, "/admin/admin/UserImportData.aspx?types=users", Bytes(book)).Html, "操作成功");
            using (var u = new Browser()) Assert.AreNotEqual(ExamSite.NewLogon, ExamSite.NewSignIn(u, a, "pw7788").Url.AbsolutePath);
            using (var u = new Browser()) Assert.AreNotEqual(ExamSite.NewLogon, ExamSite.NewSignIn(u, c, "123456").Url.AbsolutePath, "no password gives the default");

            book = Export(b, "/Dotnet/Admin/User_Export_Data.aspx?types=users");
            h = Heads(book);
            var sheet = book.GetSheetAt(0);
            var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(r => r.GetCell(h["用户名"]).StringCellValue == c);
            row.GetCell(h["显示名"]).SetCellValue("丙改");
            StringAssert.Contains(Import(b, "/Dotnet/Admin/UserImportData.aspx?types=users", Bytes(book)).Html, "操作成功");
            var list = b.Get("/ServiceDesk/Admin/UserLists.aspx");
            list = b.PostBack(list, new Dictionary<string, string> { [Browser.Name(list, "txt_username")] = c }, "ctl00$ContentPlaceHolder1$lb_search");
            StringAssert.Contains(ExamSite.Row(list, c), "丙改");
        }

        [TestMethod]
        public void CandidatesImportedFromExcel()
        {
            using var b = new Browser();
            ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
            string name = ExamSite.Unique("考生"), code = ExamSite.Unique("K");
            var book = new XSSFWorkbook(); var sheet = book.CreateSheet();
            string[] head = { "姓名", "员工号", "部门", "密码" }, row = { name, code, "二班", "pw5" };
            for (int i = 0; i < 4; i++) { (sheet.GetRow(0) ?? sheet.CreateRow(0)).CreateCell(i).SetCellValue(head[i]); (sheet.GetRow(1) ?? sheet.CreateRow(1)).CreateCell(i).SetCellValue(row[i]); }
            var page = b.Get("/Vote/Admin/Vote_Users_Imports.aspx");
            page = b.PostBackFiles(page, new Dictionary<string, string> { ["Button1"] = "导入" }, ("fudExcel", "c.xlsx", Bytes(book)));
            StringAssert.Contains(page.Html, "导入成功");
            StringAssert.Contains(ExamSite.Row(b.Get("/Exam/tech/exam_users.aspx"), name, code), "二班");
        }
    }
}
