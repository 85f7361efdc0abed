using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>Hospital screens: the mappings of the HIS's codes to the PACS's and the LIS's, fee confirmation, the
    /// outpatient fee query, the perform departments of the exam classes, and the request screens' handler.</summary>
    [TestClass]
    public class HisMappingTest
    {
        const string Web = "Web.Exam.";

        /// <summary>Posts form fields to a handler as the pages' scripts do; returns its text answer.</summary>
        static string Handler(Browser b, string path, params string[] kv) =>
            b.Send(new HttpRequestMessage(HttpMethod.Post, TestEnv.SiteUrl + path) { Content = new FormUrlEncodedContent(F(kv)) }).Html;

        /// <summary>The page's text with each run of white space as one space: a table row reads "cell cell cell".</summary>
        static string Cells(WebPage page) => System.Text.RegularExpressions.Regex.Replace(page.Text, @"\s+", " ");

        [TestMethod]
        public void HospitalMapping()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            const string page = Web + "Exam_Interface_Hospital", url = HisSite.Exam + "Exam_Interface_Hospital.aspx?Source=Exam";
            // The seeded mapping is there: the exists check refuses another one.
            Assert.IsFalse(HisSite.Ajax(b, page, "IsExistBilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, page, "SaveBilingualHospitalID", new { strHospitalID = "1001", strHospitalName = "第一人民医院",
                strHospitalIDPacs = "PACS一院", strHospitalIDList = "LIS一院", strFlag = "Update" }).GetBoolean());
            StringAssert.Contains(b.Get(url).Html, "PACS一院");
            Assert.IsTrue(HisSite.Ajax(b, page, "DelBilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, page, "IsExistBilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            // The automatic mapping maps the hospital to its own name again.
            Assert.IsTrue(HisSite.Ajax(b, page, "BilingualHospital", new { strHospitalID = "1001" }).GetBoolean());
            var html = b.Get(url).Html;
            Assert.IsFalse(html.Contains("PACS一院"));
            StringAssert.Contains(html, "<td>1001</td><td>第一人民医院</td><td>第一人民医院</td>");
        }

        [TestMethod]
        public void DeptAndWorkerMapping()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            var page = b.Get(HisSite.Exam + "Exam_Interface_Dept.aspx?Source=EXAM");
            page = b.PostBack(page, F("hid_DeptCode", "0101", "txt_DeptIDPacs", "PACS内科", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "保存成功");
            StringAssert.Contains(page.Html, "PACS内科");
            Assert.IsFalse(HisSite.Ajax(b, Web + "Exam_Interface_Dept", "IsExistBilingualDept", new { strDeptID = "0101", strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, Web + "Exam_Interface_Dept", "DelBilingualDept", new { strDeptID = "0101", strHospitalID = "1001" }).GetBoolean());
            page = b.PostBack(page, F("btnBilingual", "自动对照"));
            StringAssert.Contains(page.Html, "自动对照成功");
            StringAssert.Contains(Cells(page), "0401 放射科 放射科 放射科");

            page = b.Get(HisSite.Exam + "Exam_Interface_Worker.aspx?Source=LAB");
            page = b.PostBack(page, F("hid_WorkerID", "D001", "txt_WorkerName", "王医生", "txt_NameLis", "LIS王", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "保存成功");
            // A worker mapped already is refused.
            page = b.PostBack(page, F("hid_WorkerID", "D001", "txt_WorkerName", "王医生", "txt_NameLis", "LIS王二", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "存在此工作人员对照信息");
            page = b.PostBack(page, F("hid_WorkerID", "D001", "txt_WorkerName", "王医生", "txt_NameLis", "LIS王三", "hid_Flag", "Update", "btnSave", "保存"));
            StringAssert.Contains(page.Html, "修改成功");
            StringAssert.Contains(Cells(page), "D001 王医生 LIS王三");
            Assert.IsTrue(HisSite.Ajax(b, Web + "Exam_Interface_Worker", "DelBilingualWorker", new { strWorkerID = "D001", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, Web + "Exam_Interface_Worker", "IsExistBilingualWorker", new { strWorkerID = "D001", strHospitalID = "1001" }).GetBoolean());
        }

        [TestMethod]
        public void ClassItemAndPlaceMapping()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            // Without the exam/lab flag the class page refuses to open.
            StringAssert.Contains(b.Get(HisSite.Exam + "ExamLisClass.aspx").Html, "要提供检查检验标志");
            const string cls = Web + "Exam_Interface_ExamLisClass";
            Assert.AreEqual("1", HisSite.Ajax(b, cls, "GetExamLisFlag", new { strExamClass = "生化", strHospitalID = "1001" }).GetString());
            Assert.IsTrue(HisSite.Ajax(b, cls, "SaveBilingualExamLisClassList", new { strExamClass = "CT", strExamLisFlag = "0", strModality = "CT-PACS", strFlag = "Insert", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, cls, "IsExistBilingualExamLisClass", new { strExamClass = "CT", strExamLisFlag = "0", strHospitalID = "1001" }).GetBoolean());
            var page = b.Get(HisSite.Exam + "ExamLisClass.aspx?ExamLisFlag=0");
            StringAssert.Contains(page.Html, "<td>CT</td><td>0</td><td>CT-PACS</td>");
            Assert.AreEqual(2, page.SelectOptions("ddl_ExamClass").Count);
            // (A dictionary keeps the parameter's capital: the anonymous objects' names go out camel-cased.)
            Assert.IsTrue(HisSite.Ajax(b, cls, "BilingualExamLisClass", F("ExamLisFlag", "0", "strHospitalID", "1001")).GetBoolean());
            StringAssert.Contains(b.Get(HisSite.Exam + "ExamLisClass.aspx?ExamLisFlag=0").Html, "<td>CT</td><td>0</td><td>CT</td>");

            page = b.Get(HisSite.Exam + "ExamItem.aspx");
            page = b.PostBack(page, F("hid_ClinicCode", "LB01", "txt_ClinicName", "肝功能", "txt_ItemIDLis", "LIS-GGN", "txt_ItemNameLis", "肝功十项", "hid_Flag", "Insert", "btnSave", "保存"));
            StringAssert.Contains(Cells(page), "LB01 肝功能 LIS-GGN 肝功十项");
            Assert.IsFalse(HisSite.Ajax(b, Web + "Exam_Interface_ExamItem", "IsExistBilingualExamItem", new { strClinicCode = "LB01", strExamLisFlag = "1", strHospitalID = "1001" }).GetBoolean());
            page = b.PostBack(page, F("btnBilingual", "自动对照"));
            StringAssert.Contains(page.Html, "自动对照成功");
            StringAssert.Contains(Cells(page), "ALT 谷丙转氨酶 ALT 谷丙转氨酶");
            StringAssert.Contains(Cells(page), "LB01 肝功能 LB01 肝功能");

            const string place = Web + "Exam_Interface_SpecimenPlace";
            Assert.IsTrue(HisSite.Ajax(b, place, "SaveBilingualSpecimenPlace", new { strPlaceID = "01", strPlaceName = "静脉", strOldPlaceNameLis = "", strPlaceNameLis = "静脉血", strFlag = "Insert", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, place, "IsExistBilingualSpecimenPlace", new { strPlaceName = "静脉", strPlaceNameLis = "静脉血", strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, place, "SaveBilingualSpecimenPlace", new { strPlaceID = "01", strPlaceName = "静脉", strOldPlaceNameLis = "静脉血", strPlaceNameLis = "VEIN", strFlag = "Update", strHospitalID = "1001" }).GetBoolean());
            page = b.Get(HisSite.Exam + "SpecimenPlace.aspx");
            StringAssert.Contains(page.Html, "<td>静脉</td><td>VEIN</td>");
            Assert.AreEqual("静脉", page.SelectOptions("ddl_PlaceName").Single().Text);
            Assert.IsTrue(HisSite.Ajax(b, place, "DelBilingualSpecimenPlace", new { strPlaceName = "静脉", strPlaceNameLis = "VEIN", strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(b.Get(HisSite.Exam + "SpecimenPlace.aspx").Html.Contains("VEIN"));
        }

        [TestMethod]
        public void MapAllAtOnce()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            const string cls = Web + "Exam_Interface_ExamLisClass";
            Assert.IsTrue(HisSite.Ajax(b, cls, "SaveBilingualExamLisClassList", new { strExamClass = "生化", strExamLisFlag = "1", strModality = "BIO", strFlag = "Insert", strHospitalID = "1001" }).GetBoolean());
            Assert.AreEqual("自动对照成功", Handler(b, "/Exam/Exam_Disponse.ashx", "Flag", "7", "ExamLisFlag", "1"));
            StringAssert.Contains(b.Get(HisSite.Exam + "ExamLisClass.aspx?ExamLisFlag=1").Html, "<td>生化</td><td>1</td><td>生化</td>");
            StringAssert.Contains(b.Get(HisSite.Exam + "SpecimenPlace.aspx").Html, "<td>静脉</td><td>静脉</td>");
            StringAssert.Contains(Cells(b.Get(HisSite.Exam + "Exam_Interface_Worker.aspx")), "T001 李技师 李技师 李技师");
            var items = Cells(b.Get(HisSite.Exam + "ExamItem.aspx"));
            StringAssert.Contains(items, "ALT 谷丙转氨酶 ALT 谷丙转氨酶");
            StringAssert.Contains(items, "LB01 肝功能 LB01 肝功能");
        }
    }
}
