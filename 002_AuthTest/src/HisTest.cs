using System.Globalization;
using System.Text.RegularExpressions;
using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>Hospital exam requests: the sign-in, requesting, managing, confirming and printing an exam.</summary>
    [TestClass]
    public class HisTest
    {
        const string App = "Web.Exam.Exam_Application", Manage = HisSite.Exam + "Exam_Apply_Manage.aspx";

        static string M(double d) => d.ToString("0.00", CultureInfo.InvariantCulture);

        /// <summary>The packed item and fee items of one exam item as the request page's script builds them: the item's
        /// prices through the page's Get_PriceInfo, the chosen fee type's ratio through GetPriceDetail.</summary>
        static (string Items, string Bills) Items(Browser b, WebPage page, string itemCode)
        {
            var feeTypes = page.SelectOptions("ddlFeeType");
            string feeType = (feeTypes.FirstOrDefault(o => o.Selected) ?? feeTypes[0]).Value;
            var r = HisSite.Ajax(b, App, "GetPriceDetail", new { FeeType = feeType, strHospitalID = "1001" }).GetString().Split(',');
            double ratio = r.Length == 2 ? double.Parse(r[0], CultureInfo.InvariantCulture) / double.Parse(r[1], CultureInfo.InvariantCulture) : 1, cost = 0;
            var prices = HisSite.Ajax(b, App, "Get_PriceInfo", new { ClinicCode = itemCode, strHospitalID = "1001" }).GetProperty("Rows").EnumerateArray().ToList();
            string bills = "";
            for (int i = 0; i < prices.Count; i++)
            {
                double c = prices[i].GetProperty("Cost").GetDouble();
                cost += c;
                bills += string.Join(",", "1", i + 1, prices[i].GetProperty("PriceClass").GetString(), prices[i].GetProperty("PriceCode").GetString(),
                    prices[i].GetProperty("PriceName").GetString(), prices[i].GetProperty("PriceSpec").GetString(), prices[i].GetProperty("Unit").GetString(),
                    M(c), M(c * ratio), "0401", "放射科", prices[i].GetProperty("Amount").GetDouble().ToString(CultureInfo.InvariantCulture)) + "|";
            }
            return ("1," + itemCode + "," + prices[0].GetProperty("ClinicName").GetString() + "," + M(cost) + "," + M(cost * ratio) + "|", bills);
        }

        /// <summary>Opens the request page, adds the exam item of the class as its script does and saves; returns the answer
        /// and the new request's number (from the printout it opens).</summary>
        internal static (WebPage Page, string ExamNo) Apply(Browser b, string query, string examClass, string subClass, string itemCode, params string[] more)
        {
            var page = b.Get(HisSite.Exam + "Exam_Application.aspx?" + query);
            var (items, bills) = Items(b, page, itemCode);
            var f = F(more);
            f["hidExamClass"] = examClass; f["hidExamSubClass"] = subClass; f["ddlPerformDept"] = "0401";
            f["hidExamItem"] = items; f["hidExamBillItem"] = bills; f["hidReqDoctor"] = "D001";
            var answer = b.PostBack(page, f, "btnSave");
            return (answer, Regex.Match(answer.Html, @"Exam_Apply_Print\.aspx\?ExamNo=(\d+)&").Groups[1].Value);
        }

        /// <summary>The request list (of the mode given) filtered by the request's number, whatever its date.</summary>
        static WebPage Find(Browser b, string examNo, string mode = "") =>
            b.PostBack(b.Get(Manage + (mode == "" ? "" : "?Mode=" + mode)), F("txt_ExamNo", examNo, "txtReqDateStart", "", "txtReqDateEnd", ""), "btnSearch");

        /// <summary>Presses the image button of the request's row.</summary>
        static WebPage Press(Browser b, WebPage list, string examNo, string button)
        {
            string name = Regex.Match(Row(list, examNo), @"name=""([^""]*" + button + @")""").Groups[1].Value;
            Assert.AreNotEqual("", name, button + " not shown for " + examNo);
            return b.PostBack(list, F(name + ".x", "1", name + ".y", "1"));
        }

        static Browser SignedIn(string account)
        {
            var b = new Browser();
            HisSite.SignIn(b, account);
            return b;
        }

        [TestMethod]
        public void SignIn()
        {
            using var b = new Browser();
            // A visitor without a session is sent to the sign-in page.
            Assert.AreEqual(HisSite.Login, b.Get(Manage).Url.AbsolutePath);
            var page = HisSite.SignIn(b, HisSite.Tech, "wrong");
            StringAssert.Contains(page.Html, "账号或密码错误");
            page = HisSite.SignIn(b, HisSite.Tech);
            Assert.AreEqual(Manage, page.Url.AbsolutePath);
            StringAssert.Contains(page.Html, "检查申请处理");
            // The session holds the technician's department: the list's perform department.
            Assert.AreEqual("放射科", page.SelectOptions("ddlPerformDept").Single().Text);
        }

        [TestMethod]
        public void OutpatientRequest()
        {
            using var doc = SignedIn(HisSite.Doctor);
            // The patient details dialog shows what the request page hands it.
            string details = string.Join("|", Enumerable.Range(0, 25).Select(i => i == 13 ? "西湖路1号" : i == 5 ? "01" : ""));
            var dialog = doc.Get(HisSite.Exam + "Exam_ExamLisPatInfo.aspx?PatInfo=" + Uri.EscapeDataString(details));
            Assert.AreEqual("西湖路1号", dialog.InputValue("txt_Address"));
            Assert.AreEqual("汉族", dialog.SelectOptions("ddl_Nation").Single(o => o.Selected).Text);

            var (saved, no) = Apply(doc, "Flag=1&Mode=oDOCT&PatientID=P0001&VisitNo=%2B", "CT", "头部", "CT01", "hidData", details);
            StringAssert.Contains(saved.Html, "保存成功");
            // Opened without a Flag, the page saves too.
            StringAssert.Contains(Apply(doc, "Mode=oDOCT&PatientID=P0001&VisitNo=%2B", "CT", "头部", "CT01").Page.Html, "保存成功");
            var stored = HisSite.Ajax(doc, App, "GetExamLisPatInfo", new { PatientID = "P0001", strHospitalID = "1001" }).GetProperty("Rows")[0];
            Assert.AreEqual("西湖路1号", stored.GetProperty("Address").GetString());

            using var tech = SignedIn(HisSite.Tech);
            string row = Row(Find(tech, no), no);
            StringAssert.Contains(row, "张门诊");
            // A new visit of today, and the fee charged to the patient's prepay: billed, so it is cancelled, not deleted.
            StringAssert.Matches(row, new Regex(">V1001" + DateTime.Now.ToString("yyyyMMdd") + @"\d{5}<"));
            StringAssert.Contains(row, ">已收费<");
            Assert.IsFalse(row.Contains("btnDele"));

            var fee = tech.Get(HisSite.Exam + "Exam_Apply_Manage_Fee.aspx?ExamNo=" + no);
            StringAssert.Contains(Row(fee, "胶片"), "40.00");
            var print = tech.Get(HisSite.Exam + "Exam_Apply_Print.aspx?ExamNo=" + no + "&HospitalID=1001");
            StringAssert.Contains(print.Text, "PrintModel/ExamApply.xml");
            StringAssert.Contains(print.Text, "<检查申请号>" + no + "</检查申请号>");
            StringAssert.Contains(print.Text, "<检查名称>头颅CT平扫</检查名称>");

            var list = Press(tech, Find(tech, no), no, "btnCancel");
            StringAssert.Contains(list.Html, "取消成功");
            StringAssert.Contains(Row(list, no), ">取消<");
        }

        [TestMethod]
        public void InpatientRequest()
        {
            using var doc = SignedIn(HisSite.Doctor);
            var beds = doc.Get(HisSite.Exam + "Main_PatInHos.aspx?Mode=ExamDept&BedNo=12");
            StringAssert.Contains(Row(beds, "赵住院"), "AdmissionID=\"1\"");
            string details = string.Join("|", Enumerable.Range(0, 25).Select(i => i == 13 ? "东湖路2号" : ""));
            var (saved, no) = Apply(doc, "Flag=1&Mode=iDOCT&PatientID=P0002&AdmissionID=1&RoomBedNo=12", "超声", "腹部", "US01", "hidData", details);
            StringAssert.Contains(saved.Html, "保存成功");

            // The technician changes it from the list's edit link; the list shows the bed.
            using var tech = SignedIn(HisSite.Tech);
            StringAssert.Contains(Row(Find(tech, no), no), ">未收费<");
            StringAssert.Contains(Row(Find(tech, no), no), "<td>12</td>");
            string edit = HisSite.Exam + "Exam_Application.aspx?Flag=2&ExamNo=" + no + "&AdmissionID=1&ResultStatus=" + Uri.EscapeDataString("申请");
            var page = tech.Get(edit);
            StringAssert.Contains(page.Html, "腹部彩超");
            var (items, bills) = Items(tech, page, "US01");
            page = tech.PostBack(page, F("hidExamClass", "超声", "hidExamItem", items, "hidExamBillItem", bills, "txtReqMemo", "复查", "hidReqDoctor", "D001"), "btnSave");
            StringAssert.Contains(page.Html, "保存成功");
            page = tech.Get(edit);
            Assert.AreEqual("复查", page.InputValue("txtReqMemo"));
            // The edit keeps the inpatient's source, bed and details.
            Assert.AreEqual("住院", page.SelectOptions("ddlPatientSource").Single(o => o.Selected).Text);
            var print = tech.Get(HisSite.Exam + "Exam_Apply_Print.aspx?ExamNo=" + no + "&HospitalID=1001");
            StringAssert.Contains(print.Text, "<病人来源>住院</病人来源>");
            StringAssert.Contains(print.Text, "<床号>12</床号>");
            var stored = HisSite.Ajax(tech, App, "GetExamLisPatInfo", new { PatientID = "P0002", strHospitalID = "1001" }).GetProperty("Rows")[0];
            Assert.AreEqual("东湖路2号", stored.GetProperty("Address").GetString());
            // The fee dialog of its item reads the saved fee items back (the inpatient's fee type pays 9/10).
            var fees = tech.Get(HisSite.Exam + "Exam_Apply_Fee.aspx?Flag=2&ExamNo=" + no + "&ExamItemNo=1&DeptID=0401&PerformDeptName=" + Uri.EscapeDataString("放射科"));
            StringAssert.Contains(Row(fees, "彩色多普勒超声"), "108.00");
            Assert.AreEqual("放射科", fees.InputValue("hidPerformDeptName"));

            var confirm = tech.Get(HisSite.Exam + "Exam_Apply_Manage_Confirm.aspx?ExamNo=" + no);
            Assert.AreEqual("赵住院", confirm.InputValue("txtName"));
            string billFlag = HisSite.Ajax(tech, "Web.Exam.Exam_Apply_Manage_Confirm", "AjaxBillFlag", new { ExamClass = "超声", strHospitalID = "1001" }).GetString();
            confirm = tech.PostBack(confirm, F("hidBillFlag", billFlag, "btnCofirm", "确认"));
            StringAssert.Contains(confirm.Html, "window.returnValue='1'");
            StringAssert.Contains(Row(Find(tech, no), no), ">已确认<");

            // Past 申请 the request opens read-only.
            page = tech.Get(edit.Replace(Uri.EscapeDataString("申请"), Uri.EscapeDataString("已确认")));
            StringAssert.Contains(page.Html, "不能修改");
            StringAssert.Contains(Regex.Match(page.Html, @"<input[^>]*name=""txtReqMemo""[^>]*>").Value, "readonly");
        }

        [TestMethod]
        public void DeleteNeedsRightAndAnOrderNotRun()
        {
            using var doc = SignedIn(HisSite.Doctor);
            var (_, no) = Apply(doc, "Flag=1&Mode=iDOCT&PatientID=P0002&AdmissionID=1&RoomBedNo=12", "CT", "胸部", "CT01");
            // Without the rights 申请修改 and 申请删除 the list offers neither.
            using var tech2 = SignedIn("tech2");
            string row = Row(Find(tech2, no), no);
            Assert.IsFalse(row.Contains("btnEdit") || row.Contains("btnDele"), row);
            using var tech = SignedIn(HisSite.Tech);
            var list = Find(tech, no);
            StringAssert.Contains(Row(list, no), "btnEdit");
            list = Press(tech, list, no, "btnDele");
            StringAssert.Contains(list.Html, "删除成功");
            Assert.IsFalse(Find(tech, no).Html.Contains("<td>" + no + "</td>"));
            // At the doctor's station, a request whose order the ward has executed stays.
            const string seeded = "10010113202601050001";
            list = Press(doc, Find(doc, seeded, "iDOCT"), seeded, "btnDele");
            StringAssert.Contains(list.Html, "该申请对应的医嘱已经执行，不能删除！");
            Row(list, seeded);
        }

        [TestMethod]
        public void ListPages()
        {
            using var doc = SignedIn(HisSite.Doctor);
            // With the seeded one, the inpatient has two requests at least.
            Apply(doc, "Flag=1&Mode=iDOCT&PatientID=P0002&AdmissionID=1&RoomBedNo=12", "CT", "头部", "CT01");
            using var tech = SignedIn(HisSite.Tech);
            tech.Cookies.Add(new Uri(TestEnv.SiteUrl), new System.Net.Cookie("examlabpages", "1"));
            var list = tech.PostBack(tech.Get(Manage), F("txtPatientID", "P0002", "txtReqDateStart", "", "txtReqDateEnd", ""), "btnSearch");
            var shown = Regex.Matches(list.Html, @"<td>(\d{20,})</td>");
            Assert.AreEqual(1, shown.Count);
            var next = Regex.Matches(tech.PostBack(list, null, "gvInfo", "Page$2").Html, @"<td>(\d{20,})</td>");
            Assert.AreEqual(1, next.Count);
            Assert.AreNotEqual(shown[0].Groups[1].Value, next[0].Groups[1].Value);
            // The 申请医生 box offers the workers by name; choosing 李技师 posts his id, and none of the patient's requests is his.
            var req = new HttpRequestMessage(HttpMethod.Post, TestEnv.SiteUrl + HisSite.Exam + "AutoComplete.asmx/GetWorker") { Content = new StringContent("{\"prefixText\":\"李\",\"count\":10}", System.Text.Encoding.UTF8, "application/json") };
            Assert.AreEqual("{\"First\":\"李技师\",\"Second\":\"T001\"}", System.Text.Json.JsonDocument.Parse(tech.Send(req).Html).RootElement.GetProperty("d")[0].GetString());
            list = tech.PostBack(tech.Get(Manage), F("txtPatientID", "P0002", "txtReqDateStart", "", "txtReqDateEnd", "", "txtReqDoctor", "李技师", "hidReqDoctor", "T001"), "btnSearch");
            Assert.AreEqual(System.Net.HttpStatusCode.OK, list.Status);
            Assert.AreEqual(0, Regex.Matches(list.Html, @"<td>(\d{20,})</td>").Count);
        }

        [TestMethod]
        public void CrossHospitalRequestPrint()
        {
            // In the request page's cross-hospital mode the request goes to the hospital given; the printout it opens shows it.
            using var doc = SignedIn(HisSite.Doctor);
            var (saved, no) = Apply(doc, "Flag=1&Mode=oDOCT&PatientID=P0001&VisitNo=%2B&HospitalID=1002", "CT", "头部", "CT01");
            StringAssert.Contains(saved.Html, "&HospitalID=1002");
            string print = HisSite.Exam + "Exam_Apply_Print.aspx?ExamNo=" + no + "&HospitalID=1002";
            StringAssert.Contains(doc.Get(print).Text, "<检查申请号>" + no + "</检查申请号>");
            // Another user does not print that hospital's request by giving its id.
            using var tech = SignedIn(HisSite.Tech);
            Assert.IsFalse(tech.Get(print).Text.Contains(no));
        }

        [TestMethod]
        public void RequestWithoutItemsRefused()
        {
            using var doc = SignedIn(HisSite.Doctor);
            var page = doc.Get(HisSite.Exam + "Exam_Application.aspx?Flag=1&Mode=oDOCT&PatientID=P0001&VisitNo=%2B");
            page = doc.PostBack(page, F("hidExamClass", "CT", "ddlPerformDept", "0401", "hidReqDoctor", "D001"), "btnSave");
            StringAssert.Contains(page.Html, "保存失败");
            Assert.IsFalse(page.Html.Contains("保存成功"));
        }

        [TestMethod]
        public void EntryPages()
        {
            using var b = SignedIn(HisSite.Doctor);
            Assert.AreEqual(Manage, b.Get(HisSite.Exam + "ExamLab_ThreeParty_Bill.aspx?Interface=EXAM").Url.AbsolutePath);
            var index = b.Get("/Exam/Exam_Apply_Index.aspx?Mode=oDOCT&PatientID=P0001&VisitNo=%2B");
            var app = b.Follow(index, Href(index.Html, @"\.\./Web/Exam/Exam_Application\.aspx"));
            Assert.AreEqual("张门诊", app.InputValue("txtName"));
            // The clinical pathway item's exam comes chosen: its class, perform department and items.
            app = b.Get(HisSite.Exam + "Exam_Application.aspx?Flag=1&Mode=Cpath&PatientID=P0002&AdmissionID=1&RoomBedNo=12&ItemID=CP01");
            Assert.AreEqual("超声", app.SelectOptions("ddlExamClass").Single(o => o.Selected).Value);
            Assert.AreEqual("0401", app.SelectOptions("ddlPerformDept").Single(o => o.Selected).Value);
            StringAssert.Contains(app.Html, "'US01,腹部彩超|'");
        }
    }
}
