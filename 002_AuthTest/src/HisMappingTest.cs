/*
 * Drives the hospital interface screens through a signed-in Browser in three ways: posting a page
 * back with the fields its script would have set, calling a page method through HisSite.Ajax, and
 * posting form fields straight to an .ashx handler through Handler. Each test signs in on its own
 * browser, changes seeded rows of hospital 1001, and then reads a page back to see the effect.
 * Cells flattens a page's text so that a table row can be matched as space-separated cells. Hidden
 * reads hidden values that WebPage.InputValue would cut short.
 */
using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>Hospital screens: the mappings of the HIS's codes to the PACS's and the LIS's, fee confirmation, the
    /// outpatient fee query, the perform departments of the exam classes, and the request screens' handler.</summary>
    [TestClass]
    public class HisMappingTest
    {
        /// <summary>
        /// Page-method names handed to HisSite.Ajax are this prefix plus the page's class, e.g.
        /// "Web.Exam.Exam_Interface_Hospital".
        /// </summary>
        const string Web = "Web.Exam.";

        /// <summary>Posts form fields to a handler as the pages' scripts do; returns its text answer.</summary>
        static string Handler(Browser b, string path, params string[] kv) =>
            b.Send(new HttpRequestMessage(HttpMethod.Post, TestEnv.SiteUrl + path) { Content = new FormUrlEncodedContent(F(kv)) }).Html;

        /// <summary>The page's text with each run of white space as one space: a table row reads "cell cell cell".</summary>
        static string Cells(WebPage page) => System.Text.RegularExpressions.Regex.Replace(page.Text, @"\s+", " ");

        /// <summary>A hidden field's value whose text holds a '>' (which ends the tag for WebPage.InputValue).</summary>
        static string Hidden(WebPage page, string id) =>
            System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(page.Html, "id=\"" + id + "\" name=\"" + id + "\" value=\"([^\"]*)\"").Groups[1].Value);

        /// <summary>
        /// Hospital mapping: update the seeded row, delete it, then let the automatic mapping
        /// rebuild it. Here the exists check answers false while a mapping is present and true once
        /// it is gone.
        /// </summary>
        [TestMethod]
        public void HospitalMapping()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            // page names the page methods; url is the screen itself, fetched to read its table as
            // HTML.
            const string page = Web + "Exam_Interface_Hospital", url = HisSite.Exam + "Exam_Interface_Hospital.aspx?Source=Exam";
            // The list is the signed-in hospital's mapping, not another hospital's.
            Assert.AreEqual("1001", HisSite.Ajax(b, page, "dtHospitalTable", new { }).GetProperty("Rows").EnumerateArray().Single().GetProperty("HospitalID").GetString());
            // The seeded mapping is there: the exists check refuses another one.
            Assert.IsFalse(HisSite.Ajax(b, page, "IsExistBilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            // "Update" rather than "Insert", because the check just above showed the seeded row is
            // present.
            Assert.IsTrue(HisSite.Ajax(b, page, "SaveBilingualHospitalID", new { strHospitalID = "1001", strHospitalName = "第一人民医院",
                strHospitalIDPacs = "PACS一院", strHospitalIDList = "LIS一院", strFlag = "Update" }).GetBoolean());
            StringAssert.Contains(b.Get(url).Html, "PACS一院");
            // After the delete the check turns true, which leaves hospital 1001 free for the
            // automatic mapping.
            Assert.IsTrue(HisSite.Ajax(b, page, "DelBilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, page, "IsExistBilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            // The automatic mapping maps the hospital to its own name again.
            Assert.IsTrue(HisSite.Ajax(b, page, "BilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            // The automatic mapping replaces the PACS name saved above: the row's mapped cell now
            // holds the hospital's own name.
            var html = b.Get(url).Html;
            Assert.IsFalse(html.Contains("PACS一院"));
            StringAssert.Contains(html, "<td>1001</td><td>第一人民医院</td><td>第一人民医院</td>");
        }

        /// <summary>
        /// Department and worker mappings, saved by posting back the pages' hidden fields, with
        /// hid_Flag choosing Insert or Update.
        /// </summary>
        [TestMethod]
        public void DeptAndWorkerMapping()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            var page = b.Get(HisSite.Exam + "Exam_Interface_Dept.aspx?Source=EXAM");
            // hid_DeptCode carries the department the user would have picked; btnSave names the
            // button that was pressed.
            page = b.PostBack(page, F("hid_DeptCode", "0101", "txt_DeptIDPacs", "PACS内科", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "保存成功");
            StringAssert.Contains(page.Html, "PACS内科");
            // False here means the row just saved exists, the same convention as the hospital
            // check.
            Assert.IsFalse(HisSite.Ajax(b, Web + "Exam_Interface_Dept", "IsExistBilingualDept", new { strDeptID = "0101", strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, Web + "Exam_Interface_Dept", "DelBilingualDept", new { strDeptID = "0101", strHospitalID = "1001" }).GetBoolean());
            // The automatic mapping runs only from its button; afterwards the seeded department
            // 0401 reads as code, name, then its own name in both mapped columns.
            page = b.PostBack(page, F("btnBilingual", "自动对照"));
            StringAssert.Contains(page.Html, "自动对照成功");
            StringAssert.Contains(Cells(page), "0401 放射科 放射科 放射科");

            // Source=LAB opens the worker screen for the LIS name column, txt_NameLis.
            page = b.Get(HisSite.Exam + "Exam_Interface_Worker.aspx?Source=LAB");
            page = b.PostBack(page, F("hid_WorkerID", "D001", "txt_WorkerName", "王医生", "txt_NameLis", "LIS王", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "保存成功");
            // A worker mapped already is refused.
            page = b.PostBack(page, F("hid_WorkerID", "D001", "txt_WorkerName", "王医生", "txt_NameLis", "LIS王二", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "存在此工作人员对照信息");
            // Same worker, flag Update: the LIS name is replaced instead of refused, and the row
            // reads code, name, new LIS name.
            page = b.PostBack(page, F("hid_WorkerID", "D001", "txt_WorkerName", "王医生", "txt_NameLis", "LIS王三", "hid_Flag", "Update", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "修改成功");
            StringAssert.Contains(Cells(page), "D001 王医生 LIS王三");
            Assert.IsTrue(HisSite.Ajax(b, Web + "Exam_Interface_Worker", "DelBilingualWorker", new { strWorkerID = "D001", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, Web + "Exam_Interface_Worker", "IsExistBilingualWorker", new { strWorkerID = "D001", strHospitalID = "1001" }).GetBoolean());
        }

        /// <summary>
        /// Class, item and specimen-place mappings. The class page takes ExamLisFlag to tell exams
        /// (0) from lab tests (1).
        /// </summary>
        [TestMethod]
        public void ClassItemAndPlaceMapping()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            // Without the exam/lab flag the class page refuses to open.
            StringAssert.Contains(b.Get(HisSite.Exam + "ExamLisClass.aspx").Html, "要提供检查检验标志");
            const string cls = Web + "Exam_Interface_ExamLisClass";
            // The seeded class 生化 is a lab class, so its flag comes back "1"; CT is saved below
            // with "0".
            Assert.AreEqual("1", HisSite.Ajax(b, cls, "GetExamLisFlag", new { strExamClass = "生化", strHospitalID = "1001" }).GetString());
            Assert.IsTrue(HisSite.Ajax(b, cls, "SaveBilingualExamLisClassList", new { strExamClass = "CT", strExamLisFlag = "0", strModality = "CT-PACS", strFlag = "Insert", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, cls, "IsExistBilingualExamLisClass", new { strExamClass = "CT", strExamLisFlag = "0", strHospitalID = "1001" }).GetBoolean());
            var page = b.Get(HisSite.Exam + "ExamLisClass.aspx?ExamLisFlag=0");
            // Row cells are class, flag, then the PACS modality.
            StringAssert.Contains(page.Html, "<td>CT</td><td>0</td><td>CT-PACS</td>");
            // The list of the exam classes' mappings is the signed-in hospital's.
            Assert.AreEqual("CT-PACS", HisSite.Ajax(b, cls, "dtExamLisClassTable", new { strExamLisFlag = "0" }).GetProperty("Rows").EnumerateArray().Single().GetProperty("Modality").GetString());
            Assert.AreEqual(2, page.SelectOptions("ddl_ExamClass").Count);
            // (A dictionary keeps the parameter's capital: the anonymous objects' names go out camel-cased.)
            Assert.IsTrue(HisSite.Ajax(b, cls, "BilingualExamLisClass", F("ExamLisFlag", "0", "strHospitalID", "1001")).GetBoolean());
            // The automatic mapping replaced CT-PACS with the class's own name.
            StringAssert.Contains(b.Get(HisSite.Exam + "ExamLisClass.aspx?ExamLisFlag=0").Html, "<td>CT</td><td>0</td><td>CT</td>");

            page = b.Get(HisSite.Exam + "ExamItem.aspx");
            // An item mapping posted with its LIS code and LIS name; the row reads clinic code,
            // name, LIS code, LIS name.
            page = b.PostBack(page, F("hid_ClinicCode", "LB01", "txt_ClinicName", "肝功能", "txt_ItemIDLis", "LIS-GGN", "txt_ItemNameLis", "肝功十项", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(Cells(page), "LB01 肝功能 LIS-GGN 肝功十项");
            Assert.IsFalse(HisSite.Ajax(b, Web + "Exam_Interface_ExamItem", "IsExistBilingualExamItem", new { strClinicCode = "LB01", strExamLisFlag = "1", strHospitalID = "1001" }).GetBoolean());
            // The automatic mapping maps the seeded ALT item and also overwrites LB01's LIS values
            // with its own code and name.
            page = b.PostBack(page, F("btnBilingual", "自动对照"));
            StringAssert.Contains(page.Html, "自动对照成功");
            StringAssert.Contains(Cells(page), "ALT 谷丙转氨酶 ALT 谷丙转氨酶");
            StringAssert.Contains(Cells(page), "LB01 肝功能 LB01 肝功能");

            const string place = Web + "Exam_Interface_SpecimenPlace";
            // strOldPlaceNameLis is empty on insert; the update below passes the LIS name being
            // replaced ("静脉血") beside the new one.
            Assert.IsTrue(HisSite.Ajax(b, place, "SaveBilingualSpecimenPlace", new { strPlaceID = "01", strPlaceName = "静脉", strOldPlaceNameLis = "", strPlaceNameLis = "静脉血", strFlag = "Insert", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, place, "IsExistBilingualSpecimenPlace", new { strPlaceName = "静脉", strPlaceNameLis = "静脉血", strHospitalID = "1001" }).GetBoolean());
            // The list of the places' mappings is the signed-in hospital's.
            Assert.AreEqual("静脉血", HisSite.Ajax(b, place, "dtSpecimenPlaceTable", new { }).GetProperty("Rows").EnumerateArray().Single().GetProperty("PlaceNameLis").GetString());
            Assert.IsTrue(HisSite.Ajax(b, place, "SaveBilingualSpecimenPlace", new { strPlaceID = "01", strPlaceName = "静脉", strOldPlaceNameLis = "静脉血", strPlaceNameLis = "VEIN", strFlag = "Update", strHospitalID = "1001" }).GetBoolean());
            page = b.Get(HisSite.Exam + "SpecimenPlace.aspx");
            StringAssert.Contains(page.Html, "<td>静脉</td><td>VEIN</td>");
            // The place list offers exactly one place, the one mapped here.
            Assert.AreEqual("静脉", page.SelectOptions("ddl_PlaceName").Single().Text);
            // Deleting takes both the place name and its current LIS name; afterwards the page no
            // longer shows VEIN.
            Assert.IsTrue(HisSite.Ajax(b, place, "DelBilingualSpecimenPlace", new { strPlaceName = "静脉", strPlaceNameLis = "VEIN", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(b.Get(HisSite.Exam + "SpecimenPlace.aspx").Html.Contains("VEIN"));
        }

        /// <summary>
        /// Handler flag 7 runs the automatic mapping across classes, places, workers and items in
        /// one call; the test then checks each screen.
        /// </summary>
        [TestMethod]
        public void MapAllAtOnce()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            const string cls = Web + "Exam_Interface_ExamLisClass";
            // A lab mapping with modality BIO is inserted first, so the check after the run shows
            // it replaced by the class's own name.
            Assert.IsTrue(HisSite.Ajax(b, cls, "SaveBilingualExamLisClassList", new { strExamClass = "生化", strExamLisFlag = "1", strModality = "BIO", strFlag = "Insert", strHospitalID = "1001" }).GetBoolean());
            Assert.AreEqual("自动对照成功", Handler(b, "/Exam/Exam_Disponse.ashx", "Flag", "7", "ExamLisFlag", "1"));
            StringAssert.Contains(b.Get(HisSite.Exam + "ExamLisClass.aspx?ExamLisFlag=1").Html, "<td>生化</td><td>1</td><td>生化</td>");
            StringAssert.Contains(b.Get(HisSite.Exam + "SpecimenPlace.aspx").Html, "<td>静脉</td><td>静脉</td>");
            // Seeded worker T001 ends up mapped to its own name in both columns.
            StringAssert.Contains(Cells(b.Get(HisSite.Exam + "Exam_Interface_Worker.aspx")), "T001 李技师 李技师 李技师");
            var items = Cells(b.Get(HisSite.Exam + "ExamItem.aspx"));
            StringAssert.Contains(items, "ALT 谷丙转氨酶 ALT 谷丙转氨酶");
            StringAssert.Contains(items, "LB01 肝功能 LB01 肝功能");
        }

        /// <summary>
        /// Fee confirmation: the index page, the left list of patients and the right list of one
        /// patient's items, confirmed and then unconfirmed by page method.
        /// </summary>
        [TestMethod]
        public void FeeConfirmation()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            var index = b.Get(HisSite.Exam + "ExamLis_FeeAffirm_Index.aspx");
            StringAssert.Contains(index.Html, "费用确认");
            // The index must answer as HTML and declare UTF-8, so the Chinese text reads
            // correctly.
            StringAssert.StartsWith(index.ContentType, "text/html");
            StringAssert.Contains(index.Html, "<meta charset=\"utf-8\"/>");
            // The left list filters by ordering department, bill dates and a name prefix; the row
            // reads patient id, admission, name, bed, item count.
            var left = b.Get(HisSite.Exam + "ExamLis_FeeAffirm_Left.aspx?OrderDept=0101&BillDate_Start=2026-01-01&BillDate_End=2026-01-31&PatientID=&AdmissionID=&PatientName=赵");
            StringAssert.Contains(Cells(left), "P0002 1 赵住院 12 2");
            // The right page's address is lifted from the left list's single-quoted link; its Data
            // value is passed on as it stands.
            string right = System.Text.RegularExpressions.Regex.Match(left.Html, @"href='(ExamLis_FeeAffirm_Right\.aspx\?Data=[^']*)'").Groups[1].Value;
            var page = b.Follow(left, right);
            StringAssert.Contains(Cells(page), "CT平扫 次");
            StringAssert.Contains(Cells(page), "未确认");
            // The radiology department confirms the CT item: the list shows it confirmed by the technician, the patient one item left.
            var item = F("PatientID", "P0002", "AdmissionID", "1", "ItemNo", "1", "HospitalID", "1001", "Flag", "1", "Operator", "T001");
            Assert.IsTrue(HisSite.Ajax(b, Web + "ExamLis_FeeAffirm_Right", "UpdateBillAffirmFlag", item).GetBoolean());
            // Each Follow fetches the right page afresh, so it shows the state after the last
            // call.
            StringAssert.Contains(Cells(b.Follow(left, right)), "已确认");
            StringAssert.Contains(Cells(b.Follow(left, right)), "李技师");
            item["Flag"] = "0";
            Assert.IsTrue(HisSite.Ajax(b, Web + "ExamLis_FeeAffirm_Right", "UpdateBillAffirmFlag", item).GetBoolean());
            Assert.IsFalse(Cells(b.Follow(left, right)).Contains("已确认"));
            // The clinic does not perform these items: its list is empty.
            using var d = new Browser();
            HisSite.SignIn(d, HisSite.Doctor);
            Assert.IsFalse(d.Get(HisSite.Exam + "ExamLis_FeeAffirm_Left.aspx?OrderDept=&BillDate_Start=2026-01-01&BillDate_End=2026-01-31&PatientID=&AdmissionID=&PatientName=").Html.Contains("P0002"));
        }

        /// <summary>
        /// Outpatient fee query: search, totals, then the export handler's answers for the
        /// technician and the doctor.
        /// </summary>
        [TestMethod]
        public void OutpatientFeeQueryAndExport()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            var page = b.Get("/Exam/ExamLis_Outp_FeeQuery.aspx");
            // The department count is taken before the search, so a postback that added the
            // options again would fail the check at 238.
            int depts = page.SelectOptions("ddl_OrderDept").Count;
            // lb_Search is passed as the control posting back, as its link would do.
            page = b.PostBack(page, F("txt_BillDate_Start", "2026-01-01", "txt_BillDate_End", "2026-01-31"), "lb_Search");
            Assert.AreEqual(depts, page.SelectOptions("ddl_OrderDept").Count, "the departments are listed once after a search");
            var text = Cells(page);
            StringAssert.Contains(text, "V0001 B0001 张门诊 男 陈收费 检查费 CT平扫");
            StringAssert.Contains(text, "胶片 14x17 张");
            // Only the items the radiology department performs, with their totals.
            Assert.IsFalse(text.Contains("彩色多普勒超声"));
            // Two seeded radiology items give a quantity of 3 and 190 both due and received; the
            // ultrasound item is left out.
            StringAssert.Contains(text, "总数量： 3 应收总计： 190 实收总计： 190");
            // The export writes the list as tab-separated GB2312 text and answers the file's address.
            string file = Handler(b, "/Exam/Exam_Disponse.ashx", "Flag", "1", "TableName", "门诊费用查询");
            Assert.AreEqual("../QueryExcel/门诊费用查询.xls", file);
            // It runs no query text of the client's (the doctor has searched nothing) and writes only into the site's folder.
            string site = Path.Combine(TestEnv.RepoRoot, "001_Exam", "src") + "/", sql = Hidden(page, "hid_Sql");
            using (var d = new Browser())
            {
                HisSite.SignIn(d, HisSite.Doctor);
                // The doctor's call, even with a folder and query text supplied, must answer "0".
                Assert.AreEqual("0", Handler(d, "/Exam/Exam_Disponse.ashx", "Flag", "1", "Url", site, "Sql", sql, "TableName", "门诊费用查询"));
            }
            // A folder outside the site and a table name with a slash: the answer keeps only the
            // part after the slash, and the folder must not be created.
            string elsewhere = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            Assert.AreEqual("../QueryExcel/费用.xls", Handler(b, "/Exam/Exam_Disponse.ashx", "Flag", "1", "Url", elsewhere, "Sql", sql, "TableName", "门诊/费用"));
            Assert.IsFalse(Directory.Exists(elsewhere));
            // .NET needs the code-pages provider registered before GB2312 can be looked up by
            // name.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            using var http = new HttpClient();
            // A plain HttpClient without the session's cookies fetches the file; rows are split on
            // CRLF, with tab-separated cells.
            var lines = System.Text.Encoding.GetEncoding("GB2312").GetString(http.GetByteArrayAsync(TestEnv.SiteUrl + "/QueryExcel/门诊费用查询.xls").Result).Split("\r\n");
            StringAssert.StartsWith(lines[0], "就诊号\t收费标识\t姓名\t性别\t收费员");
            StringAssert.StartsWith(lines[1], "V0001\tB0001\t张门诊\t男\t陈收费\t检查费\tCT平扫");
        }

        /// <summary>
        /// Perform departments of an exam class, set and deleted through DeptCodeSetting.ashx,
        /// where ActMothed picks the action.
        /// </summary>
        [TestMethod]
        public void PerformDepartments()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            StringAssert.Contains(b.Get("/Exam/Exam_Lis_Class_PerFormDept_Index.aspx").Html, "执行科室设置");
            StringAssert.Contains(b.Get("/Exam/Exam_Lis_PerformDept_Select.aspx").Html, "value='0101' title='内科'");
            // Set always posts hospital 1001 and exam flag 0; only the action, class and
            // department codes vary.
            string Set(string act, string cls, string depts) => Handler(b, "/Exam/Exam_Lis_DeptCodeSetting.ashx",
                "ExamClass", cls, "ExamLisFlag", "0", "DeptCode", depts, "HospitalID", "1001", "ActMothed", act);
            Assert.AreEqual("设置成功！", Set("Update", "超声", "0401,0101"));
            // The list shows department names, not the posted codes.
            StringAssert.Contains(Cells(b.Get("/Exam/Exam_Lis_Class_PerFormDept_Add.aspx")), "超声 检查 2 0 内科,放射科");
            Assert.AreEqual("删除成功！", Set("Delete", "超声", ""));
            StringAssert.Contains(Cells(b.Get("/Exam/Exam_Lis_Class_PerFormDept_Add.aspx")), "超声 检查 2 0 1 1");
            // An unknown class is refused.
            Assert.AreEqual("设置失败！", Set("Update", "无此类别", "0401"));
            Assert.AreEqual("设置成功！", Set("Update", "超声", "0401"));
            StringAssert.Contains(Cells(b.Get("/Exam/Exam_Lis_Class_PerFormDept_Add.aspx")), "超声 检查 2 0 放射科");
            // Without a sign-in nothing is deleted; a posted hospital id is not taken: the setting is the session's hospital's.
            using (var visitor = new Browser())
                Assert.AreNotEqual("删除成功！", Handler(visitor, "/Exam/Exam_Lis_DeptCodeSetting.ashx", "ExamClass", "超声", "ExamLisFlag", "0", "DeptCode", "", "HospitalID", "1001", "ActMothed", "Delete"));
            // Hospital 1002 is posted, yet the list read back afterwards shows the change, so the
            // session's hospital decides.
            Assert.AreEqual("设置成功！", Handler(b, "/Exam/Exam_Lis_DeptCodeSetting.ashx", "ExamClass", "超声", "ExamLisFlag", "0", "DeptCode", "0401", "HospitalID", "1002", "ActMothed", "Update"));
            StringAssert.Contains(Cells(b.Get("/Exam/Exam_Lis_Class_PerFormDept_Add.aspx")), "超声 检查 2 0 放射科");
        }

        /// <summary>
        /// Other Exam_Disponse.ashx flags: 2 looks up a card's patient id (empty for an unknown
        /// card), 5 answers "0" for P0002's admission, and 6 returns the template tree as
        /// single-quoted JSON with CT as its first, closed node.
        /// </summary>
        [TestMethod]
        public void CardPrepayAndTemplateTree()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            const string handler = "/Exam/Exam_Disponse.ashx";
            Assert.AreEqual("P0001", Handler(b, handler, "Flag", "2", "CardNo", "C0001", "HospitalID", "1001"));
            Assert.AreEqual("", Handler(b, handler, "Flag", "2", "CardNo", "C9999", "HospitalID", "1001"));
            Assert.AreEqual("0", Handler(b, handler, "Flag", "5", "PatientID", "P0002", "AdmissionID", "1", "HospitalID", "1001"));
            StringAssert.StartsWith(Handler(b, handler, "Flag", "6", "HospitalID", "1001"), "[{'id':'0','text':'CT','state':'closed','attributes':{'Type':'ExamClass'}");
        }

        /// <summary>
        /// WalkIn writes a walk-in report whose request counts as confirmed. Flag 3 takes back an
        /// exam confirmation and flag 4 a lab one. A second call is answered with the request's
        /// status instead.
        /// </summary>
        [TestMethod]
        public void CancelConfirmation()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            string examNo = HisReportTest.WalkIn(b, "取消确认用");
            const string handler = "/Exam/Exam_Disponse.ashx";
            Assert.AreEqual("取消确认成功！", Handler(b, handler, "Flag", "3", "ExamNo", examNo, "HospitalID", "1001"));
            // The request is a request again: its confirmation is not taken back twice.
            Assert.AreEqual("该检查申请状态是:申请，不需要取消确认！", Handler(b, handler, "Flag", "3", "ExamNo", examNo, "HospitalID", "1001"));
            // The same for the seeded lab request the LIS confirmed.
            Assert.AreEqual("取消确认成功！", Handler(b, handler, "Flag", "4", "LabNo", "L0001", "HospitalID", "1001"));
            Assert.AreEqual("该检验申请状态是:申请，不需要取消确认！", Handler(b, handler, "Flag", "4", "LabNo", "L0001", "HospitalID", "1001"));
        }
    }
}
