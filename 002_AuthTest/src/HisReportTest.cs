using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>Hospital exam reports: writing one for a walk-in patient and for a request, changing, signing, printing and
    /// deleting it.</summary>
    [TestClass]
    public class HisReportTest
    {
        const string Record = "Web.Exam.Exam_Report_Record", Schedule = "Web.Exam.Exam_Report_Schedule";

        /// <summary>Writes a walk-in patient's CT report on the report page; returns its exam number.</summary>
        internal static string WalkIn(Browser b, string impression, string birth = "1980-05-01")
        {
            var page = b.Get(HisSite.Exam + "Exam_Report_Record.aspx");
            string examNo = page.InputValue("txt_ExamNo");
            Assert.AreEqual("NotApply", page.InputValue("hid_Flag"));
            var data = new Dictionary<string, object>
            {
                ["ExamNo"] = examNo, ["HospitalID"] = "1001", ["PatientID"] = "P0001", ["Name"] = "张门诊", ["Sex"] = "男", ["DateOfBirth"] = birth,
                ["FeeType"] = "自费", ["ExamClass"] = "CT", ["ExamSubClass"] = "头部", ["PerformDept"] = "0401", ["ReqDept"] = "0101", ["ReqDoctor"] = "D001",
                ["ReqDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["ExamDevice"] = "CT一号机", ["ExamDate"] = "2026-01-05 10:00:00", ["Technician1"] = "T001",
                ["Reporter1"] = "T001", ["Cost"] = "190", ["Fee"] = "190", ["WorkerID"] = "T001", ["ApplyInfo"] = "1@@0@@头痛三天@@@偏头痛@@",
                ["ExamDescription"] = "脑实质未见异常密度影。", ["ExamImpression"] = impression,
                ["Items"] = new[] { new object[] { 1, "CT01", "头颅CT平扫", 190, 190 } },
                ["BillItems"] = new[] { new object[] { 1, 1, "D", "P-CT01", "CT平扫", "", "次", 150, 150, "0401", 1 }, new object[] { 1, 2, "I", "P-FILM", "胶片", "14x17", "张", 40, 40, "0401", 2 } },
            };
            Assert.IsTrue(HisSite.Ajax(b, Record, "NotApplySave", new { strAllData = JsonSerializer.Serialize(data) }).GetBoolean());
            return examNo;
        }

        /// <summary>The text of the report list that the report screen's search asks for (its filters' values in the query).</summary>
        static string Reports(Browser b, string query) => b.Get(HisSite.Exam + "Exam_Report_Schedule.aspx?" + query).Text;

        /// <summary>The exam's row in the list of CT reports ("" when it is not listed).</summary>
        static string List(Browser b, string examNo) =>
            WebUtility.HtmlDecode(Regex.Replace(Regex.Match(b.Get(HisSite.Exam + "Exam_Report_Schedule.aspx?ExamClass=CT&ResultFlag=").Html,
                @"<tr\b(?:(?!</tr>).)*" + examNo + ".*?</tr>", RegexOptions.Singleline).Value, "<[^>]+>", " "));

        static bool Delete(Browser b, string examNo) =>
            HisSite.Ajax(b, Schedule, "DeleteReport", new Dictionary<string, string> { ["ExamNo"] = examNo, ["PatientID"] = "P0001", ["AdmissionID"] = "0",
                ["strBillFlag"] = "0", ["ApplySaveFlag"] = "1", ["ReportSaveFlag"] = "1", ["strHospitalID"] = "1001", ["strSendHospital"] = "第一人民医院", ["strWorkerID"] = "T001" }).GetBoolean();

        /// <summary>A text area's text (a browser drops the newline that opens it).</summary>
        static string Field(WebPage page, string name) => page.FormFields()[name].TrimStart('\r', '\n');

        [TestMethod]
        public void WalkInReport()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            string examNo = WalkIn(b, "颅脑CT平扫未见异常");
            // The report list of the report screen shows it, written by the technician.
            var list = List(b, examNo);
            StringAssert.Contains(list, "颅脑CT平扫未见异常");
            StringAssert.Contains(list, "已写报告");
            StringAssert.Contains(list, "李技师");
            var dispose = b.Get(HisSite.Exam + "Exam_Report_Dispose.aspx");
            Assert.IsTrue(dispose.Html.Contains("Exam_Report_Schedule.aspx?"));
            // The screen's filters (its request dates as it opens) find it; another hospital's report is not listed, whatever condition the address carries.
            StringAssert.Contains(Reports(b, "StartDate=" + Uri.EscapeDataString(dispose.InputValue("txt_StartDate")) + "&EndDate=" + Uri.EscapeDataString(dispose.InputValue("txt_EndDate"))
                + "&ExamClass=CT&ExamSubClass=" + Uri.EscapeDataString("头部") + "&Technician=T001&PerformDept=0401&ReqDoctor=D001&ResultFlag=6"), examNo);
            Assert.IsFalse(Reports(b, "ResultFlag=&ExamClass=" + Uri.EscapeDataString("超声")).Contains(examNo));
            Assert.IsFalse(Reports(b, "ResultFlag=&ReqDoctor=D'001").Contains(examNo));
            Assert.IsFalse(Reports(b, "ResultFlag=&Condition=" + Uri.EscapeDataString(" where a.HospitalID='1002'")).Contains("二院的检查印象"));
            // Its change dialog reads it back with its items, fees and clinical details.
            var modify = b.Get(HisSite.Exam + "ModifyDialog.aspx?ExamNo=" + examNo);
            Assert.AreEqual("颅脑CT平扫未见异常", Field(modify, "txt_ExamImpression"));
            StringAssert.Contains(modify.Text, "头颅CT平扫");
            StringAssert.Contains(modify.Text, "胶片");
            Assert.AreEqual("1@@0@@头痛三天@@@偏头痛@@", modify.InputValue("hid_ApplyInfo"));
            // The same number can't be saved twice.
            Assert.IsFalse(HisSite.Ajax(b, Record, "NotApplySave", new { strAllData = JsonSerializer.Serialize(new { ExamNo = examNo, HospitalID = "1001", Items = new[] { new object[] { 1, "CT01", "x", 1, 1 } } }) }).GetBoolean());
            // A patient whose birth date is not known: the report page still opens the record.
            Assert.AreEqual("", b.Get(HisSite.Exam + "Exam_Report_Record.aspx?ExamNo=" + WalkIn(b, "出生日期不详", "")).InputValue("txt_Birthday"));
        }

        [TestMethod]
        public void ReportForRequestSignPrintDelete()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            string examNo = WalkIn(b, "初稿");
            // Deleting an unsigned report sends the request back to 已确认: it waits for a report again.
            Assert.IsTrue(Delete(b, examNo));
            Assert.IsFalse(List(b, examNo).Contains("初稿"));
            var select = b.Get(HisSite.Exam + "Exam_Report_SelectApplyRecord.aspx");
            StringAssert.Contains(Regex.Match(select.Html, "<tr[^>]*>(?:(?!</tr>).)*" + examNo + ".*?</tr>", RegexOptions.Singleline).Value, "已确认");
            // A subclass that the page's script filled is taken by 查询.
            StringAssert.Contains(b.PostBack(select, ExamSite.F("ddl_ExamClass", "CT", "ddl_ExamSubClass", "头部", "btnRefresh", "查询")).Html, examNo);
            // The report page opens the request; its report is saved through ApplySave.
            var record = b.Get(HisSite.Exam + "Exam_Report_Record.aspx?ExamNo=" + examNo);
            Assert.AreEqual("Apply", record.InputValue("hid_Flag"));
            Assert.AreEqual("张门诊", record.InputValue("txt_PatientName"));
            Assert.AreEqual("", Field(record, "txt_ExamImpression"));
            var data = new { ExamNo = examNo, HospitalID = "1001", ExamDevice = "CT一号机", ExamDate = "2026-01-05 10:00:00", ReportDate = "2026-01-05 11:00:00",
                Technician1 = "T001", Reporter1 = "T001", Reporter2 = "T001", ApplyInfo = "1@@0@@头痛@@@偏头痛@@", ExamImpression = "左侧基底节区腔隙性梗塞", AbnormalFlag = "1" };
            Assert.IsTrue(HisSite.Ajax(b, Record, "ApplySave", new { strAllData = JsonSerializer.Serialize(data) }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, Record, "GetReportStatus", new { strExamNo = examNo, strHospitalID = "1001" }).GetBoolean());
            // An unsigned report does not print.
            StringAssert.Contains(b.Get(HisSite.Exam + "Exam_Report_Print.aspx?ExamNo=" + examNo + "&HospitalID=1001").Html, "没有打印数据的信息");
            // Signing: the dialog shows the report read-only, then Affirm issues it.
            var affirm = b.Get(HisSite.Exam + "Exam_Report_AffirmDialog.aspx?ExamNo=" + examNo);
            Assert.AreEqual("左侧基底节区腔隙性梗塞", Field(affirm, "txt_ExamImpression"));
            Assert.AreEqual("李技师", affirm.InputValue("txt_Reporter1"));
            // Without a sign-in it is not issued.
            using (var visitor = new Browser())
                Assert.IsFalse(HisSite.Ajax(visitor, "Web.Exam.Exam_Report_AffirmDialog", "Affirm", new { strExamNo = examNo, strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, "Web.Exam.Exam_Report_AffirmDialog", "Affirm", new { strExamNo = examNo, strHospitalID = "1001" }).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, "Web.Exam.Exam_Report_AffirmDialog", "Affirm", new { strExamNo = examNo, strHospitalID = "1001" }).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, Record, "GetReportStatus", new { strExamNo = examNo, strHospitalID = "1001" }).GetBoolean());
            StringAssert.Contains(List(b, examNo), "已发报告");
            // The signed report prints its rows; it can be neither changed nor deleted.
            var print = b.Get(HisSite.Exam + "Exam_Report_Print.aspx?ExamNo=" + examNo + "&HospitalID=1001");
            StringAssert.Contains(print.Text, "左侧基底节区腔隙性梗塞");
            StringAssert.Contains(print.Text, "张门诊");
            Assert.IsFalse(HisSite.Ajax(b, Record, "ApplySave", new { strAllData = JsonSerializer.Serialize(data) }).GetBoolean());
            Assert.IsFalse(Delete(b, examNo));
            StringAssert.Contains(List(b, examNo), "左侧基底节区腔隙性梗塞");
        }

        [TestMethod]
        public void DoctorModeAndClinicalDetails()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Doctor);
            string examNo = WalkIn(b, "双肺纹理增粗");
            // In a doctor's mode the change dialog is read-only.
            var modify = b.Get(HisSite.Exam + "ModifyDialog.aspx?Mode=DOCT&ExamNo=" + examNo);
            Assert.AreEqual("医生模式", modify.InputValue("hid_Temp"));
            StringAssert.Matches(modify.Html, new Regex(@"<textarea[^>]*readonly[^>]*txt_ExamImpression|<textarea[^>]*txt_ExamImpression[^>]*readonly"));
            StringAssert.Contains(Regex.Match(modify.Html, @"<select[^>]*ddl_Reporter1[^>]*>").Value, "aspNetDisabled");
            // The clinical details dialog shows the request's details, read-only for a request.
            var dialog = b.Get(HisSite.Exam + "Exam_apply.aspx?Flag=Apply&ApplyInfo=" + Uri.EscapeDataString(modify.InputValue("hid_ApplyInfo")));
            Assert.AreEqual("头痛三天", Field(dialog, "txt_ClinicSYMP"));
            Assert.AreEqual("偏头痛", Field(dialog, "txt_ClinicDiag"));
            Assert.AreEqual("1", dialog.SelectOptions("ddl_PatientSource").Single(o => o.Selected).Value);
            StringAssert.Matches(dialog.Html, new Regex(@"<textarea[^>]*readonly[^>]*txt_ClinicSYMP|<textarea[^>]*txt_ClinicSYMP[^>]*readonly"));
        }

        [TestMethod]
        public void ReportTextTemplates()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            const string Top = "Web.Exam.Exam_Report_Templet", Bottom = "Web.Exam.Exam_Report_Templet_Bottom";
            // The classes offered are those the user's department performs.
            CollectionAssert.AreEqual(new[] { "请选择", "CT", "超声" }, b.Get(HisSite.Exam + "Exam_Report_Templet.aspx").SelectOptions("DDL_ExamClass").Select(o => o.Text).ToArray());
            string name = ExamSite.Unique("颅脑");
            var args = new Dictionary<string, string> { ["examClass"] = "CT", ["examSubClass"] = "头部", ["reportSection"] = "检查印象", ["templetName"] = name,
                ["templetDescription"] = "颅脑CT平扫未见明显异常。", ["templetCode"] = "01", ["phoneticCode"] = "LN", ["wangCode"] = "EY", ["hospitalID"] = "1001" };
            Assert.IsTrue(HisSite.Ajax(b, Top, "Insert_Exam_Report_Templet", args).GetBoolean());
            Assert.IsFalse(HisSite.Ajax(b, Top, "Insert_Exam_Report_Templet", args).GetBoolean());
            var bottom = b.Get(HisSite.Exam + "Exam_Report_Templet_Bottom.aspx");
            StringAssert.Contains(bottom.Text, "颅脑CT平扫未见明显异常。");
            // Finding by the values the top frame hands down: the signed-in hospital's templates alone, whatever hospital or condition the page carries.
            var found = b.PostBack(bottom, ExamSite.F("Hidden_ExamClass", "CT", "Hidden_TempletName", name.Substring(2), "Hidden_PhoneticCode", "L", "Btn_Search", "查找"));
            StringAssert.Contains(found.Text, name);
            Assert.IsFalse(b.PostBack(bottom, ExamSite.F("Hidden_TempletName", "none'", "Btn_Search", "查找")).Text.Contains(name));
            Assert.IsFalse(b.PostBack(bottom, ExamSite.F("Hidden_HospitalID", "1002", "Hidden_StrCon", " ", "Hidden_ExamClass", "CT", "Btn_Search", "查找")).Text.Contains("二院的模板内容"));
            Assert.AreEqual(JsonValueKind.Null, HisSite.Ajax(b, Bottom, "Get_Exam_Report_Templet", ExamSite.F("examClass", "CT", "examSubClass", "头部",
                "reportSection", "检查印象", "templetName", "二院模板", "hospitalID", "1002")).ValueKind);
            // Changing it, then deleting it.
            var changed = new Dictionary<string, string>(args) { ["templetDescription"] = "颅脑CT平扫：脑实质密度均匀。", ["oldExamClass"] = "CT", ["oldExamSubClass"] = "头部",
                ["olderReportSection"] = "检查印象", ["olderTempletName"] = name };
            Assert.IsTrue(HisSite.Ajax(b, Top, "Update_Exam_Report_Templet", changed).GetBoolean());
            var row = HisSite.Ajax(b, Bottom, "Get_Exam_Report_Templet", new Dictionary<string, string> { ["examClass"] = "CT", ["examSubClass"] = "头部",
                ["reportSection"] = "检查印象", ["templetName"] = name, ["hospitalID"] = "1001" }).GetProperty("Rows")[0];
            Assert.AreEqual("颅脑CT平扫：脑实质密度均匀。", row.GetProperty("templetDescription").GetString());
            Assert.IsTrue(HisSite.Ajax(b, Bottom, "Delete_Exam_Report_Templet", new Dictionary<string, string> { ["examClass"] = "CT", ["examSubClass"] = "头部",
                ["reportSection"] = "检查印象", ["templetName"] = name, ["hospitalID"] = "1001" }).GetBoolean());
            Assert.IsFalse(b.Get(HisSite.Exam + "Exam_Report_Templet_Bottom.aspx").Text.Contains(name));
        }

        [TestMethod]
        public void RequestTemplates()
        {
            using var b = new Browser();
            HisSite.SignIn(b, HisSite.Tech);
            const string Templet = "Web.Exam.Exam_Templet", List = "Web.Exam.Exam_Templet_List";
            string name = ExamSite.Unique("头颅平扫");
            Assert.AreEqual("放射科", b.Get(HisSite.Exam + "Exam_Templet.aspx").InputValue("txtPerformDept"));
            Dictionary<string, string> Save(string flag, string bills) => new() { ["Flag"] = flag, ["TempletName"] = name, ["ExamClass"] = "CT",
                ["Templet_Apply"] = "头部,,0401,平扫，加急,CT一号机", ["Templet_Item"] = "1,CT01,头颅CT平扫,190.00,190.00|", ["Templet_Bill_Item"] = bills };
            const string Bills = "1,1,D,P-CT01,CT平扫,,次,150.00,150.00,0401,放射科,1|1,2,I,P-FILM,胶片,14x17,张,40.00,40.00,0401,放射科,2|";
            Assert.IsTrue(HisSite.Ajax(b, Templet, "SaveData", Save("1", "1,1,D,P-CT01,CT平扫,,次,150.00,150.00,0401,放射科,1|")).GetBoolean());
            // A new template may not take a name in use; saving over it replaces it.
            Assert.IsFalse(HisSite.Ajax(b, Templet, "SaveData", Save("1", Bills)).GetBoolean());
            Assert.IsTrue(HisSite.Ajax(b, Templet, "SaveData", Save("2", Bills)).GetBoolean());
            // The list shows it with its cost, the sum of its fee items; its items and fee items read back.
            var list = b.Get(HisSite.Exam + "Exam_Templet_List.aspx?Type=2&TempletName=" + Uri.EscapeDataString(name));
            string row = ExamSite.Row(list, name);
            StringAssert.Contains(row, "190.00");
            StringAssert.Contains(row, "放射科");
            var args = new Dictionary<string, string> { ["TempletName"] = name, ["ExamClass"] = "CT" };
            Assert.AreEqual(190m, HisSite.Ajax(b, List, "Get_SumCost", new Dictionary<string, string>(args) { ["ExamItemNo"] = "" }).GetProperty("Rows")[0].GetProperty("SumCost").GetDecimal());
            Assert.AreEqual("头颅CT平扫", HisSite.Ajax(b, List, "Get_Templet_Item", args).GetProperty("Rows")[0].GetProperty("ExamItem").GetString());
            Assert.AreEqual(2, HisSite.Ajax(b, List, "Get_Templet_Bill_Item", args).GetProperty("Rows").GetArrayLength());
            StringAssert.Contains(b.Get("/Exam/Exam_Templet_Bill.aspx?ExamClass=CT&TempletName=" + Uri.EscapeDataString(name)).Text, "胶片");
            // Choosing templates: the ones asked for come checked.
            var sel = b.Get("/Exam/Exam_TempletSel.aspx?Templet=" + Uri.EscapeDataString("CT,头部|"));
            StringAssert.Contains(ExamSite.Row(sel, name), "checked");
            // Opening a request with it: the request page reads its items.
            var items = HisSite.Ajax(b, "Web.Exam.Exam_Application", "GetTempInfo", new Dictionary<string, string>(args) { ["strHospitalID"] = "1001" });
            Assert.AreEqual("CT01", items.GetProperty("Rows")[0].GetProperty("ExamPriceCode").GetString());
            // Deleting it from the list; the list stays filtered.
            string other = ExamSite.Unique("腹部平扫");
            Assert.IsTrue(HisSite.Ajax(b, Templet, "SaveData", new Dictionary<string, string>(Save("1", Bills)) { ["TempletName"] = other }).GetBoolean());
            string button = Regex.Match(row, @"name=""([^""]*btnDel)""").Groups[1].Value;
            list = b.PostBack(list, ExamSite.F(button + ".x", "1", button + ".y", "1"));
            Assert.IsFalse(list.Html.Contains(name));
            Assert.IsFalse(list.Html.Contains(other));
            Assert.AreEqual(0, HisSite.Ajax(b, List, "Get_Templet_Item", args).GetProperty("Rows").GetArrayLength());
        }

        /// <summary>Signs the doctor, the technician and the nurse (no request rights) in; the doctor requests a CT for the
        /// inpatient. Returns the request's number.</summary>
        static string Staff(Browser doc, Browser tech, Browser nurse)
        {
            HisSite.SignIn(doc, HisSite.Doctor);
            HisSite.SignIn(tech, HisSite.Tech);
            HisSite.SignIn(nurse, "nurse");
            return HisTest.Apply(doc, "Flag=1&Mode=iDOCT&PatientID=P0002&AdmissionID=1&RoomBedNo=12", "CT", "头部", "CT01").ExamNo;
        }

        static string Confirm(Browser b, string query) => b.Get(HisSite.Exam + "ExamLab_ThreeParty_Confirm.aspx?" + query).Html.Trim();

        [TestMethod]
        public void ThirdPartyConfirmation()
        {
            using Browser doc = new(), tech = new(), nurse = new();
            string no = Staff(doc, tech, nurse);
            // Without the right of the system (or without a request) the third party is refused.
            Assert.AreEqual("没有权限!", Confirm(nurse, "Interface=EXAM&CheckID=" + no));
            Assert.AreEqual("参数错误！", Confirm(tech, "Interface=EXAM"));
            Assert.AreEqual("该申请没有检查项目！", Confirm(tech, "Interface=EXAM&CheckID=none"));
            // Confirmed: the request waits for its report.
            Assert.AreEqual("确认成功！", Confirm(tech, "Interface=EXAM&CheckID=" + no));
            StringAssert.Contains(ExamSite.Row(tech.Get(HisSite.Exam + "Exam_Report_SelectApplyRecord.aspx"), no), "已确认");
            var record = tech.Get(HisSite.Exam + "Exam_Report_Record.aspx?ExamNo=" + no);
            Assert.AreEqual("Apply", record.InputValue("hid_Flag"));
            Assert.AreEqual("赵住院", record.InputValue("txt_PatientName"));
            Assert.AreNotEqual("确认成功！", Confirm(tech, "Interface=EXAM&CheckID=" + no));
            // As a dialog the message shows in the page.
            var (_, no2) = HisTest.Apply(doc, "Flag=1&Mode=iDOCT&PatientID=P0002&AdmissionID=1&RoomBedNo=12", "超声", "腹部", "US01");
            var dialog = tech.Get(HisSite.Exam + "ExamLab_ThreeParty_Confirm.aspx?OpenType=DIALOG&Interface=EXAM&CheckID=" + no2);
            StringAssert.Contains(Regex.Match(dialog.Html, @"<span id=""lblMsg"">[^<]*").Value, "确认成功！");
            StringAssert.Contains(dialog.Html, "window.returnValue='1'");
            // Lab requests: the right is the lab system's.
            Assert.AreEqual("没有权限!", Confirm(doc, "Interface=LAB&CheckID=L0002"));
            Assert.AreEqual("确认成功！", Confirm(tech, "Interface=LAB&CheckID=L0002"));
            Assert.AreNotEqual("确认成功！", Confirm(tech, "Interface=LAB&CheckID=L0002"));
        }

        [TestMethod]
        public void AddedFees()
        {
            using Browser doc = new(), tech = new(), nurse = new();
            string no = Staff(doc, tech, nurse);
            StringAssert.Contains(nurse.Get(HisSite.Exam + "Exam_ThirdParty_AddFee.aspx?CheckID=" + no).Html, "没有权限！");
            var page = tech.Get(HisSite.Exam + "Exam_ThirdParty_AddFee.aspx?CheckID=" + no);
            Assert.AreEqual("赵住院", page.InputValue("txtName"));
            StringAssert.Contains(page.Text, "胶片");
            string cost = page.InputValue("txtAllCost"), fee = page.InputValue("txtAllFee");
            int films = Regex.Matches(page.Html, "胶片").Count;
            // The price list of the material class at the patient's fee type (医保: 9/10).
            var list = JsonDocument.Parse(HisSite.Ajax(tech, "Web.Exam.Exam_ThirdParty_AddFee", "GetPriceList", new Dictionary<string, string> { ["FeeType"] = "医保",
                ["PriceClass"] = "I", ["PriceCode"] = "胶片", ["PriceSpec"] = "", ["PriceUnit"] = "", ["Amount"] = "1", ["HospitalID"] = "1001", ["EntrFlag"] = "0" }).GetString()).RootElement;
            Assert.AreEqual(1, list.GetArrayLength());
            Assert.AreEqual(18m, decimal.Parse(list[0].GetProperty("Fee").GetString(), System.Globalization.CultureInfo.InvariantCulture));
            var save = new Dictionary<string, object> { ["ExamNo"] = no, ["ReqDeptID"] = "0101", ["ReqDoctor"] = "D001",
                ["MasterInfo"] = no + ",P0002,医保,0,1,,1001,T001", ["DetailInfo"] = "I,P-FILM,胶片,14x17,张,1,20,20,18,0401", ["Fee"] = 18, ["Cost"] = 20 };
            Assert.IsTrue(HisSite.Ajax(tech, "Web.Exam.Exam_ThirdParty_AddFee", "SaveFee", save).GetBoolean());
            // The request's page shows the added fee and the new totals.
            page = tech.Get(HisSite.Exam + "Exam_ThirdParty_AddFee.aspx?CheckID=" + no);
            Assert.AreEqual(decimal.Parse(cost) + 20, decimal.Parse(page.InputValue("txtAllCost")));
            Assert.AreEqual(decimal.Parse(fee) + 18, decimal.Parse(page.InputValue("txtAllFee")));
            Assert.AreEqual(films + 1, Regex.Matches(page.Html, "胶片").Count);
        }
    }
}
