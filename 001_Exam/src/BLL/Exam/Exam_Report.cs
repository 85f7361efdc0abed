/*
 * Serves the request and report screens and the mapping screens with SQL whose values are bound by
 * position as @p0, @p1, …; most queries also take a HospitalID. Reads go through CBase.myDataTable
 * or CBase.GetScalar, and single writes through CBase.ExecuteSql. Writes with several steps open a
 * CBase, begin a transaction, run Execute and commit. Report saving parses the screen's JSON with
 * Data and List, updates or inserts Exam_Apply and then rewrites Exam_Report through SaveReport.
 * The request's ResultFlag gates each step: a report can be saved at 4–6 and ends at 6, 5 or 6 can
 * be signed to 7 or sent back to 4, and only 7 or 8 is printed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using DAL;

namespace BLL.Exam
{
    /// <summary>Lookups of the request and report screens: patients, numbers, fee types, PACS routing, and (for the report and
    /// mapping screens) reports and the mapping tables.</summary>
    public class Exam_Report
    {
        /// <summary>
        /// DataSet.Tables.Add throws if the table already belongs to another DataSet, so only a
        /// table that has no DataSet can be passed here.
        /// </summary>
        static DataSet Set(DataTable dt)
        {
            var ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        #region 病人

        /// <summary>The patient with the diagnosis of the current admission: name, sex, birthday, feetype, DiagnsisDesc.</summary>
        public static DataTable GetPatientMasterInfo(string PatientID, string HospitalID)
        {
            // The diagnosis comes from a correlated subquery over the patient's undischarged rows
            // (dischargeflag = 0). max picks one when several are open, and isnull turns "no open
            // admission" into '', so an outpatient still gets a row. Style 120 cut to varchar(10)
            // gives the birthday as yyyy-mm-dd, e.g. 1980-05-03.
            return CBase.myDataTable("select p.Name name, p.Sex sex, convert(varchar(10), p.Birthday, 120) birthday, p.FeeType feetype,"
                + " isnull((select max(i.DiagnsisDesc) from Pat_In_Hospital i where i.PatientID = p.PatientID and i.HospitalID = p.HospitalID and i.dischargeflag = 0), '') DiagnsisDesc"
                + " from Pat_Master_Index p where p.PatientID = @p0 and p.HospitalID = @p1", PatientID, HospitalID);
        }

        /// <summary>
        /// Same source table as GetPatientMasterInfo, but with IDNo and without the admission's
        /// diagnosis. Birthday is yyyy-mm-dd text here too.
        /// </summary>
        public static DataTable GetPatDetailInfo(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select PatientID, Name, Sex, convert(varchar(10), Birthday, 120) Birthday, FeeType, IDNo from Pat_Master_Index"
                + " where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        /// <summary>The details last entered for the patient in a request's patient dialog.</summary>
        public static DataTable GetExamLisPatInfo(string PatientID, string HospitalID)
        {
            // select * returns every column of ExamLis_Pat_Info, so callers must read the columns
            // by name.
            return CBase.myDataTable("select * from ExamLis_Pat_Info where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        /// <summary>
        /// Returns the birthday as yyyy-mm-dd text, together with IDNo from the same master row.
        /// </summary>
        public static DataTable GetPatientBirthDate(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select convert(varchar(10), Birthday, 120) Birthday, IDNo from Pat_Master_Index where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        /// <summary>The patient's current admission: AdmissionID, RoomBedNo, Dept, DeptName, DiagnsisDesc.</summary>
        public static DataTable GetAdmissionInfoInfo(string PatientID, string HospitalID)
        {
            // Only undischarged admissions are read. A patient with more than one open row gets
            // one row for each, whereas GetPatientMasterInfo folds them with max. DeptName is the
            // SQL expression that Exam_base.DeptName returns for a.Dept, spliced into the select
            // list.
            return CBase.myDataTable("select a.AdmissionID, a.RoomBedNo, a.Dept, " + Exam_base.DeptName("a.Dept") + " DeptName, a.DiagnsisDesc"
                + " from Pat_In_Hospital a where a.PatientID = @p0 and a.HospitalID = @p1 and a.dischargeflag = 0", PatientID, HospitalID);
        }

        /// <summary>Inpatients (alias a) matching the predicates, by bed.</summary>
        public static DataTable PatInHospital_GetInfo(ArrayList where)
        {
            // The caller's predicates may use alias a for Pat_In_Hospital and alias p for
            // Pat_Master_Index. The text from CBase.Where is placed right after the join's ON
            // condition. The Chinese aliases are display headers: bed, name, sex, birth date,
            // department and diagnosis. Rows are ordered by RoomBedNo.
            return CBase.myDataTable("select a.RoomBedNo 床号, a.PatientID, a.AdmissionID, p.Name 姓名, p.Sex 性别, convert(varchar(10), p.Birthday, 120) 出生日期,"
                + " " + Exam_base.DeptName("a.Dept") + " 科室, a.DiagnsisDesc 诊断 from Pat_In_Hospital a inner join Pat_Master_Index p on p.PatientID = a.PatientID"
                + " and p.HospitalID = a.HospitalID" + CBase.Where(where) + " order by a.RoomBedNo");
        }

        /// <summary>
        /// Each of these lookups wraps one code table in a DataSet through Set, ordered by code.
        /// Certificate classes and insurance types have no ORDER BY, so their order is whatever the
        /// server returns.
        /// </summary>
        public static DataSet GetData_Area() => Set(CBase.myDataTable("select AreaCode, AreaName from G_B_Area order by AreaCode"));
        public static DataSet GetData_Nation() => Set(CBase.myDataTable("select NationCode, NationName from G_B_Nation order by NationCode"));
        public static DataSet GetData_Country() => Set(CBase.myDataTable("select CountryCode, CountryName from G_B_Country order by CountryCode"));
        public static DataSet GetData_Occupation() => Set(CBase.myDataTable("select OCcupationCode, OccupationName from G_B_Occupation order by OCcupationCode"));
        public static DataSet GetData_CertificateClass() => Set(CBase.myDataTable("select CertificateClassName from G_B_CertificateClass"));
        public static DataSet GetData_InsuranceType() => Set(CBase.myDataTable("select InsuranceType from G_B_InsuranceType"));

        #endregion

        #region 编号、费别、科室、人员

        /// <summary>The next recipe number of an outpatient visit.</summary>
        public static string GetMaxRecipeNo(string VisitNo, string HospitalID)
        {
            // RecipeNo is cast to int, so 10 ranks above 9, and the cast needs numeric text in
            // every matching row. Only outpatient requests of the visit (AdmissionID '0') count.
            // Example: recipes '1', '2' and '10' give a max of 10 and the result "11". When
            // GetScalar yields null the count starts from 0, so the first recipe is "1".
            object v = CBase.GetScalar("select max(cast(RecipeNo as int)) from Exam_Apply where VisitNo = @p0 and HospitalID = @p1 and AdmissionID = '0'", VisitNo, HospitalID);
            return ((v == null ? 0 : Convert.ToInt32(v)) + 1).ToString();
        }

        /// <summary>The admission's last order number ("0" without orders).</summary>
        public static string GetMaxOrderNo(string PatientID, string AdmissionID, string HospitalID, string kind)
        {
            // Unlike GetMaxRecipeNo, this returns the current maximum, not the next number.
            // OrderNo is compared as stored, without a cast. A null result becomes "0".
            object v = CBase.GetScalar("select max(OrderNo) from Inp_Orders where PatientID = @p0 and AdmissionID = @p1 and HospitalID = @p2", PatientID, AdmissionID, HospitalID);
            return v == null ? "0" : v.ToString();
        }

        /// <summary>
        /// Gives "" when the department is unknown for this hospital, so the result can be shown as
        /// it is.
        /// </summary>
        public static string GetDeptNameNameByDeptID(string DeptID, string HospitalID)
        {
            object v = CBase.GetScalar("select DeptName from G_B_Dept where DeptID = @p0 and HospitalID = @p1", DeptID, HospitalID);
            return v == null ? "" : v.ToString();
        }

        /// <summary>
        /// GetAffirmExamApplyInfo calls this for each staff column. An unknown or empty WorkerID
        /// gives "".
        /// </summary>
        public static string GetWorkNameByWorkID(string WorkerID, string HospitalID)
        {
            object v = CBase.GetScalar("select Name from G_B_Worker where WorkerID = @p0 and HospitalID = @p1", WorkerID, HospitalID);
            return v == null ? "" : v.ToString();
        }

        /// <summary>
        /// The fee type's price numerator and denominator, one row for each matching fee type.
        /// </summary>
        public static DataTable GetFeeTypeInfo(string FeeType, string HospitalID)
        {
            return CBase.myDataTable("select PriceNumerator, PriceDenominator from G_B_Fee_Type where FeeType = @p0 and HospitalID = @p1", FeeType, HospitalID);
        }

        /// <summary>
        /// Every fee type of the hospital with its PriceFlag, ordered by FeeType.
        /// </summary>
        public static DataTable GetFeeTypeInur(string HospitalID)
        {
            return CBase.myDataTable("select FeeType, PriceFlag from G_B_Fee_Type where HospitalID = @p0 order by FeeType", HospitalID);
        }

        /// <summary>
        /// Price classes filtered by the clause CBase.Where builds from the predicates, ordered by
        /// ClassCode.
        /// </summary>
        public static DataTable GetGBPriceClass(ArrayList where)
        {
            return CBase.myDataTable("select ClassCode, ClassName from G_B_Price_Class" + CBase.Where(where) + " order by ClassCode");
        }

        /// <summary>
        /// Inside namespace BLL.Exam, a plain "BLL" would bind to the class BLL.BLL declared in
        /// namespace BLL. global:: forces the namespace, so BLL.Admin.Person resolves.
        /// </summary>
        public static DataSet GetPersonInfo(ArrayList where) => global::BLL.Admin.Person.GetPersonInfo(where);

        public static string GetPerformDeptsSQL(ArrayList where) => Exam_base.GetPerformDeptsSQL(where);

        public static string DataTable2Json(DataTable dt) => Exam_base.DataTable2Json(dt);

        /// <summary>Has the request been billed?</summary>
        public static bool CheckBillFlag(string ExamNo, string HospitalID)
        {
            // True only when the request exists and BillFlag converts to 1. A missing request or
            // any other flag value gives false.
            object v = CBase.GetScalar("select BillFlag from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
            return v != null && Convert.ToInt32(v) == 1;
        }

        #endregion

        #region 发往PACS的设置

        /// <summary>
        /// The hospital's PACS and list codes, aliased to lower-case names. Callers read them as
        /// hospitalidpacs and hospitalidlist.
        /// </summary>
        public static DataTable GetSendHospital(string HospitalID)
        {
            return CBase.myDataTable("select HospitalIDPacs hospitalidpacs, HospitalIDList hospitalidlist from ExamLis_Interface_Hospital where HospitalID = @p0", HospitalID);
        }

        /// <summary>
        /// The department's codes on the PACS and list side. There is no row when the department is
        /// not mapped.
        /// </summary>
        public static DataTable GetSendDept(string DeptID, string HospitalID)
        {
            return CBase.myDataTable("select DeptIDPacs, DeptIDList from ExamLis_Interface_Dept where DeptID = @p0 and HospitalID = @p1", DeptID, HospitalID);
        }

        /// <summary>
        /// The worker's names for the PACS and the LIS. There is no row when the worker is not
        /// mapped.
        /// </summary>
        public static DataTable GetSendDoc(string WorkerID, string HospitalID)
        {
            return CBase.myDataTable("select NamePacs, NameLis from ExamLis_Interface_Worker where WorkerID = @p0 and HospitalID = @p1", WorkerID, HospitalID);
        }

        public static DataTable GetInterfaceExamClass(string ExamClass, string HospitalID)
        {
            // Only exam classes (ExamLisFlag '0') are searched, so a lab class yields no Modality
            // row.
            return CBase.myDataTable("select Modality from ExamLis_Interface_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
        }

        public static DataTable GetApplySaveFlag(string ExamClass, string ExamSubClass, string HospitalID)
        {
            // The flag is read from the class row of G_B_ExamLis_Class, for exam classes only.
            // ExamSubClass is not part of the filter, so every subclass shares its class's
            // setting.
            return CBase.myDataTable("select ApplySaveFlag from G_B_ExamLis_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
        }

        public static DataTable GetReportSaveFlag(string ExamClass, string ExamSubClass, string HospitalID)
        {
            // The same class-level lookup as GetApplySaveFlag, returning ReportSaveFlag instead.
            return CBase.myDataTable("select ReportSaveFlag from G_B_ExamLis_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
        }

        #endregion

        #region 检查报告与对照（检查报告、对照的页面用）

        /// <summary>
        /// Column list for GetExamApplyInfo, and through it GetAffirmExamApplyInfo. Department
        /// names come from correlated subqueries on G_B_Dept and are null for an unknown ID. Dates
        /// are style 120 text cut to 19 characters, e.g. 2013-02-18 09:30:00. The subqueries refer
        /// to alias a, so the FROM clause must use that alias.
        /// </summary>
        const string ApplyInfoColumns = "a.ExamNo, a.PatientID, a.VisitNo, a.Name, a.Sex, a.DateOfBirth, a.FeeType, a.ExamClass, a.ExamSubClass, a.PerformDept, "
            + "(select DeptName from G_B_Dept where DeptID = a.PerformDept and HospitalID = a.HospitalID) PerformDeptName, a.ReqDept, "
            + "(select DeptName from G_B_Dept where DeptID = a.ReqDept and HospitalID = a.HospitalID) ReqDeptName, a.ReqDoctor, convert(varchar(19), a.ReqDate, 120) ReqDate,"
            + " a.ExamDevice, convert(varchar(19), a.ExamDate, 120) ExamDate, convert(varchar(19), a.ReportDate, 120) ReportDate, a.AdmissionID, a.BillFlag, a.Cost, a.Fee,"
            + " a.Technician1, a.Technician2, a.Reporter1, a.Reporter2, a.PatientSource, a.OrganizationName, a.ExamPosition, convert(varchar(19), a.SpecimenDate, 120) SpecimenDate,"
            + " a.ClinicSYMP, a.PHYSSIGN, a.RELEVANTLis, a.ClinicDiag, a.RELEVANTDiag, a.ReqMemo, a.ResultFlag, a.BedNo";

        /// <summary>The request as the report screens show it (one row).</summary>
        public static DataTable GetExamApplyInfo(string ExamNo, string HospitalID)
        {
            // Reads the request through the shared column list, with ExamNo bound to @p0 and
            // HospitalID to @p1.
            return CBase.myDataTable("select " + ApplyInfoColumns + " from Exam_Apply a where a.ExamNo = @p0 and a.HospitalID = @p1", ExamNo, HospitalID);
        }

        /// <summary>The request to sign, with the names of its technicians and reporters.</summary>
        public static DataTable GetAffirmExamApplyInfo(string ExamNo, string HospitalID)
        {
            var dt = GetExamApplyInfo(ExamNo, HospitalID);
            // The four staff ID columns are overwritten in place with names. The returned table
            // therefore holds names, not IDs, under Technician1 to Reporter2. Each name costs one
            // GetWorkNameByWorkID query, so four per row, and an unknown ID becomes "".
            foreach (DataRow r in dt.Rows)
                foreach (var c in new[] { "Technician1", "Technician2", "Reporter1", "Reporter2" }) r[c] = GetWorkNameByWorkID(r[c].ToString(), HospitalID);
            return dt;
        }

        public static DataTable GetExamItemIndo(string ExamNo, string HospitalID)
        {
            // Items in ExamItemNo order, with Cost and Fee aliased to lower case.
            return CBase.myDataTable("select ExamItemNo, ExamPriceCode, ExamItem, Cost cost, Fee fee from Exam_Item where ExamNo = @p0 and HospitalID = @p1 order by ExamItemNo", ExamNo, HospitalID);
        }

        public static DataTable GetExamReportInfo(string ExamNo, string HospitalID)
        {
            // The report's text columns as SaveReport writes them, with no join to the request.
            return CBase.myDataTable("select ExamParameter, ExamImpression, ExamDescription, ExamAdvice, ExamReport, Memo, AbnormalFlag from Exam_Report"
                + " where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
        }

        public static DataTable GetBillItemInfo(string ExamNo, string HospitalID)
        {
            // Fee items ordered by item and then by fee item. This is the numbering NotApplySave
            // writes from BillItems.
            return CBase.myDataTable("select ExamItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Cost, Fee, PerformDept, Amount from Exam_Bill_Item"
                + " where ExamNo = @p0 and HospitalID = @p1 order by ExamItemNo, FeeItemNo", ExamNo, HospitalID);
        }

        /// <summary>
        /// Columns shared by both list queries. The Chinese aliases are grid headers: exam number,
        /// patient ID, name, sex, class, subclass, request date and requesting department. 状态 is
        /// the expression in Exam_base.StatusText. AdmissionID, BillFlag and ResultFlag keep their
        /// column names.
        /// </summary>
        const string ListColumns = "a.ExamNo 检查号, a.PatientID 病人ID, a.Name 姓名, a.Sex 性别, a.ExamClass 检查类别, a.ExamSubClass 检查子类别,"
            + " convert(varchar(19), a.ReqDate, 120) 申请日期, (select DeptName from G_B_Dept where DeptID = a.ReqDept and HospitalID = a.HospitalID) 申请科室, "
            + Exam_base.StatusText + " 状态, a.AdmissionID, a.BillFlag, a.ResultFlag";

        /// <summary>Requests by the WHERE clause the screen builds (" where a.HospitalID=... and ..."), to write their reports.</summary>
        public static DataTable GetExamApplyList(string where)
        {
            // No arguments are passed, so the where text must carry its values itself. Newest
            // requests come first.
            return CBase.myDataTable("select " + ListColumns + " from Exam_Apply a " + where + " order by a.ReqDate desc");
        }

        /// <summary>Requests with their reports by the WHERE clause the report list builds (" where a.HospitalID = @p0 and ..."), its values
        /// as @p0, @p1, ...</summary>
        public static DataTable GetExamReportList(string where, params object[] args)
        {
            // The inner join leaves out any request without an Exam_Report row. The reporter's
            // name comes from a subquery on Reporter1. args fill the @p placeholders that the
            // where text names, and the newest report comes first.
            return CBase.myDataTable("select " + ListColumns + ", convert(varchar(19), a.ReportDate, 120) 报告日期, "
                + "(select Name from G_B_Worker where WorkerID = a.Reporter1 and HospitalID = a.HospitalID) 报告医生, r.ExamImpression 检查印象"
                + " from Exam_Apply a inner join Exam_Report r on r.ExamNo = a.ExamNo and r.HospitalID = a.HospitalID " + where + " order by a.ReportDate desc", args);
        }

        public static DataTable GetReportStatus(string ExamNo, string HospitalID)
        {
            // Inner join as well, so a request whose report row is missing gives no row.
            return CBase.myDataTable("select a.ResultFlag, r.ExamImpression from Exam_Apply a inner join Exam_Report r on r.ExamNo = a.ExamNo and r.HospitalID = a.HospitalID"
                + " where a.ExamNo = @p0 and a.HospitalID = @p1", ExamNo, HospitalID);
        }

        /// <summary>The signed report to print (dataset 检查报告表), with its own report's path (报告路径) when it has one.</summary>
        public static DataTable GetReportInfo(string ExamNo, string HospitalID)
        {
            // Only requests at ResultFlag 7 or 8 are returned, so an unsigned report yields no
            // row; Affirm is what moves a report to 7. isnull turns a missing ReportPath into '',
            // and the hospital name is looked up from G_B_hospital. Both reporters appear by name,
            // as 报告医生 and 审核医生.
            return CBase.myDataTable("select a.ExamNo 检查号, a.PatientID 病人ID, a.Name 姓名, a.Sex 性别, a.DateOfBirth 出生日期, a.ExamClass 检查类别, a.ExamSubClass 检查子类别,"
                + " (select DeptName from G_B_Dept where DeptID = a.ReqDept and HospitalID = a.HospitalID) 申请科室, a.BedNo 床号, a.ExamDevice 检查设备,"
                + " convert(varchar(19), a.ExamDate, 120) 检查日期, convert(varchar(19), a.ReportDate, 120) 报告日期,"
                + " (select Name from G_B_Worker where WorkerID = a.Reporter1 and HospitalID = a.HospitalID) 报告医生,"
                + " (select Name from G_B_Worker where WorkerID = a.Reporter2 and HospitalID = a.HospitalID) 审核医生, r.ExamParameter 检查参数,"
                + " r.ExamDescription 检查所见, r.ExamImpression 检查印象, r.ExamAdvice 建议, r.Memo 备注, isnull(r.ReportPath, '') 报告路径,"
                + " (select HospitalName from G_B_hospital where HospitalID = a.HospitalID) 医院名称"
                + " from Exam_Apply a inner join Exam_Report r on r.ExamNo = a.ExamNo and r.HospitalID = a.HospitalID"
                + " where a.ExamNo = @p0 and a.HospitalID = @p1 and a.ResultFlag in (7, 8)", ExamNo, HospitalID);
        }

        /// <summary>How the request is billed: "1|RecipeNo" for an outpatient's recipe, "2|OrderNo" for an inpatient's order.</summary>
        public static string GetExamApplyReciptNo(string ExamNo, string HospitalID)
        {
            var dt = CBase.myDataTable("select AdmissionID, RecipeNo, OrderNo from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
            // An unknown request gives "|", which still splits on '|' into two empty fields.
            if (dt.Rows.Count == 0) return "|";
            var r = dt.Rows[0];
            // AdmissionID '0' marks an outpatient request, which is billed by recipe; any other
            // value is billed by inpatient order. Example: AdmissionID '0' with RecipeNo 3 gives
            // "1|3", and AdmissionID 2 with OrderNo 15 gives "2|15".
            return r["AdmissionID"].ToString() == "0" ? "1|" + r["RecipeNo"] : "2|" + r["OrderNo"];
        }

        /// <summary>Signs (issues) a written report: status 已发报告. False when the request has no written report.</summary>
        public static bool Affirm(string ExamNo, string HospitalID)
        {
            // Moves ResultFlag from 5 or 6 to 7. ReportDate keeps a date already set and otherwise
            // takes the server's current time. A request in any other status matches no row,
            // ExecuteSql yields 0, and the result is false, so a second signing returns false.
            return CBase.ExecuteSql("update Exam_Apply set ResultFlag = 7, ReportDate = isnull(ReportDate, getdate()) where ExamNo = @p0 and HospitalID = @p1 and ResultFlag in (5, 6)",
                ExamNo, HospitalID) > 0;
        }

        /// <summary>Saves the report of a confirmed request (status 已写报告): the data the report screen sends as a JSON object
        /// (the request's columns, ApplyInfo: the ten '@' parts of the clinical details, the report's columns). A signed report is
        /// not changed (false).</summary>
        public static bool ApplySave(string AllData)
        {
            // Data turns the JSON's scalar values into a case-insensitive dictionary in which
            // every expected key exists. The d[...] lookups below therefore never throw for a
            // missing key.
            var d = Data(AllData);
            using (var db = new CBase())
            {
                // The request update and the report rewrite run inside this one transaction.
                db.BeginTransaction();
                // The status guard (4, 5 or 6) means a signed or unconfirmed request matches
                // nothing, and false is returned before SaveReport runs. On success ResultFlag
                // becomes 6. The nine values given here take @p0 to @p8, and ApplyArgs appends the
                // ten ApplyInfo parts as @p9 to @p18, which is why PatientSource starts at @p9.
                if (db.Execute("update Exam_Apply set ExamDevice = @p2, ExamDate = @p3, ReportDate = @p4, Technician1 = @p5, Technician2 = @p6, Reporter1 = @p7, Reporter2 = @p8,"
                    + " PatientSource = @p9, OrganizationName = @p10, ExamPosition = @p11, SpecimenDate = @p12, ClinicSYMP = @p13, PHYSSIGN = @p14, RELEVANTLis = @p15,"
                    + " ClinicDiag = @p16, RELEVANTDiag = @p17, ReqMemo = @p18, ResultFlag = 6 where ExamNo = @p0 and HospitalID = @p1 and ResultFlag in (4, 5, 6)",
                    ApplyArgs(d, d["ExamNo"], d["HospitalID"], d["ExamDevice"], Exam_base.Date(d["ExamDate"]), Exam_base.Date(d["ReportDate"]),
                        d["Technician1"], d["Technician2"], d["Reporter1"], d["Reporter2"])) == 0) return false;
                // SaveReport runs only after the request row has matched, on the same db, so it
                // shares the transaction with the status change.
                SaveReport(db, d);
                db.Commit();
            }
            return true;
        }

        /// <summary>Saves the report of a walk-in patient: a new request (status 已写报告) with its items, fee items and report,
        /// from the same JSON object as ApplySave plus Items ([ExamItemNo, ExamPriceCode, ExamItem, Cost, Fee]) and BillItems
        /// ([ExamItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Cost, Fee, PerformDept, Amount]).</summary>
        public static bool NotApplySave(string AllData)
        {
            var d = Data(AllData);
            var items = List(AllData, "Items");
            // A request without items or without an ExamNo is refused before any database work.
            if (items.Count == 0 || d["ExamNo"] == "") return false;
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // An ExamNo already used in this hospital is refused, so a walk-in save never
                // overwrites an existing request. The check runs inside the transaction.
                if (Convert.ToInt32(db.Scalar("select count(*) from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", d["ExamNo"], d["HospitalID"])) > 0) return false;
                // Inserts the request directly at status 6. Amounts go through Exam_base.Num, and
                // BillFlag becomes 1 only for the text "1". An empty AdmissionID is stored as '0',
                // the outpatient marker that GetExamApplyReciptNo reads, and WorkerID goes into
                // Operator. The 27 values map in order onto @p0 to @p26.
                db.Execute("insert into Exam_Apply (ExamNo, HospitalID, PatientID, VisitNo, Name, Sex, DateOfBirth, FeeType, ExamClass, ExamSubClass, PerformDept, ReqDept,"
                    + " ReqDoctor, ReqDate, ExamDevice, ExamDate, ReportDate, Technician1, Technician2, Reporter1, Reporter2, Cost, Fee, BillFlag, AdmissionID, BedNo, Operator, ResultFlag)"
                    + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26, 6)",
                    d["ExamNo"], d["HospitalID"], d["PatientID"], d["VisitNo"], d["Name"], d["Sex"], d["DateOfBirth"], d["FeeType"], d["ExamClass"], d["ExamSubClass"],
                    d["PerformDept"], d["ReqDept"], d["ReqDoctor"], Exam_base.Date(d["ReqDate"]), d["ExamDevice"], Exam_base.Date(d["ExamDate"]), Exam_base.Date(d["ReportDate"]),
                    d["Technician1"], d["Technician2"], d["Reporter1"], d["Reporter2"], Exam_base.Num(d["Cost"]), Exam_base.Num(d["Fee"]), d["BillFlag"] == "1" ? 1 : 0,
                    d["AdmissionID"] == "" ? "0" : d["AdmissionID"], d["BedNo"], d["WorkerID"]);
                // A second update on the new row writes the clinical details. ApplyArgs puts the
                // two keys at @p0 and @p1 and the ten ApplyInfo parts at @p2 to @p11.
                db.Execute("update Exam_Apply set PatientSource = @p2, OrganizationName = @p3, ExamPosition = @p4, SpecimenDate = @p5, ClinicSYMP = @p6, PHYSSIGN = @p7,"
                    + " RELEVANTLis = @p8, ClinicDiag = @p9, RELEVANTDiag = @p10, ReqMemo = @p11 where ExamNo = @p0 and HospitalID = @p1", ApplyArgs(d, d["ExamNo"], d["HospitalID"]));
                // Each Items row is [ExamItemNo, ExamPriceCode, ExamItem, Cost, Fee], padded by
                // List to 11 strings, so only the first five are used. The item number is
                // truncated to int after Exam_base.Num.
                foreach (var it in items)
                    db.Execute("insert into Exam_Item (ExamNo, ExamItemNo, ExamPriceCode, ExamItem, Cost, Fee, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                        d["ExamNo"], (int)Exam_base.Num(it[0]), it[1], it[2], Exam_base.Num(it[3]), Exam_base.Num(it[4]), d["HospitalID"]);
                foreach (var b in List(AllData, "BillItems"))
                {
                    // An empty Amount counts as 1. Price is Cost divided by Amount, and 0 when
                    // Amount is 0, because decimal division by zero would throw. Example: Cost 30
                    // with Amount 3 gives Price 10; Cost 30 with a blank Amount gives Amount 1 and
                    // Price 30.
                    decimal amount = b[10] == "" ? 1 : Exam_base.Num(b[10]);
                    db.Execute("insert into Exam_Bill_Item (ExamNo, ExamItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Cost, Fee, PerformDept, Amount, Price, HospitalID)"
                        + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)", d["ExamNo"], (int)Exam_base.Num(b[0]), (int)Exam_base.Num(b[1]),
                        b[2], b[3], b[4], b[5], b[6], Exam_base.Num(b[7]), Exam_base.Num(b[8]), b[9], amount, amount == 0 ? 0 : Exam_base.Num(b[7]) / amount, d["HospitalID"]);
                }
                // The report is written last, after the request, items and fee items exist, in the
                // same transaction.
                SaveReport(db, d);
                db.Commit();
            }
            return true;
        }

        /// <summary>
        /// Replaces the report row by deleting and then inserting inside the caller's transaction.
        /// Any earlier row is dropped, including one that DeleteReport emptied, so one row written
        /// from d remains. Both callers pass a db on which BeginTransaction has already run.
        /// </summary>
        static void SaveReport(CBase db, Dictionary<string, string> d)
        {
            db.Execute("delete from Exam_Report where ExamNo = @p0 and HospitalID = @p1", d["ExamNo"], d["HospitalID"]);
            db.Execute("insert into Exam_Report (ExamNo, ExamParameter, ExamImpression, ExamDescription, ExamAdvice, ExamReport, Memo, AbnormalFlag, HospitalID)"
                + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", d["ExamNo"], d["ExamParameter"], d["ExamImpression"], d["ExamDescription"], d["ExamAdvice"],
                d["ExamReport"], d["Memo"], d["AbnormalFlag"], d["HospitalID"]);
        }

        /// <summary>The given values followed by the ten clinical details of ApplyInfo (病人来源@送检医院@检查部位@送检日期@临床症状@体征@相关检查@临床诊断@相关诊断@病史摘要).</summary>
        static object[] ApplyArgs(Dictionary<string, string> d, params object[] first)
        {
            // Nine '@' are appended before splitting, so even an empty ApplyInfo gives ten parts
            // and a[0] to a[9] stay in range; parts past the tenth are ignored. Example: "2@A"
            // becomes "2@A@@@@@@@@@", which splits into 11 parts: a[0] "2", a[1] "A", and the rest
            // "".
            var a = (d["ApplyInfo"] + "@@@@@@@@@").Split('@');
            // PatientSource (a[0]) is stored as an int, or as DBNull when empty so the column
            // becomes NULL. The send date (a[3]) goes through Exam_base.Date, and the other eight
            // parts are stored as text. The given values come first, so their count fixes which @p
            // numbers the ten details take.
            return first.Concat(new object[] { a[0] == "" ? DBNull.Value : (object)(int)Exam_base.Num(a[0]), a[1], a[2], Exam_base.Date(a[3]), a[4], a[5], a[6], a[7], a[8], a[9] }).ToArray();
        }

        static Dictionary<string, string> Data(string json)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Values that are ArrayList, the row arrays, are skipped here; List reads them. Other
            // values become text in the invariant culture, so 12.5 stays "12.5" whatever the
            // server's locale. A JSON null becomes "".
            foreach (var kv in new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json))
                if (!(kv.Value is ArrayList)) d[kv.Key] = kv.Value == null ? "" : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            // Every key the save methods read is set to "" when absent. Keys compare
            // case-insensitively, so "examno" in the JSON fills ExamNo.
            foreach (var k in new[] { "ExamNo", "HospitalID", "PatientID", "VisitNo", "Name", "Sex", "DateOfBirth", "FeeType", "ExamClass", "ExamSubClass", "PerformDept",
                "ReqDept", "ReqDoctor", "ReqDate", "ExamDevice", "ExamDate", "ReportDate", "Technician1", "Technician2", "Reporter1", "Reporter2", "Cost", "Fee", "BillFlag",
                "AdmissionID", "BedNo", "WorkerID", "ApplyInfo", "ExamParameter", "ExamImpression", "ExamDescription", "ExamAdvice", "ExamReport", "Memo", "AbnormalFlag" })
                if (!d.ContainsKey(k)) d[k] = "";
            return d;
        }

        /// <summary>
        /// Parses the JSON again and reads the array under key as rows of exactly 11 strings.
        /// Shorter rows are padded with "", longer ones are cut to 11, and null cells become "". A
        /// missing key or a non-array value gives an empty list, which NotApplySave treats as
        /// having no items.
        /// </summary>
        static List<string[]> List(string json, string key)
        {
            object v;
            var rows = new List<string[]>();
            if (!new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json).TryGetValue(key, out v) || !(v is ArrayList)) return rows;
            // The foreach casts each element to ArrayList, so every element of the array must
            // itself be an array.
            foreach (ArrayList r in (ArrayList)v)
            {
                var a = new string[11];
                for (int i = 0; i < a.Length; i++) a[i] = i < r.Count && r[i] != null ? Convert.ToString(r[i], CultureInfo.InvariantCulture) : "";
                rows.Add(a);
            }
            return rows;
        }

        /// <summary>Deletes a written report that is not signed: the report is emptied and the request goes back to 已确认.
        /// A signed report (已发报告 or printed) is not deleted (false).</summary>
        public static bool DeleteReport(string ExamNo, string PatientID, string AdmissionID, string BillFlag, string ApplySaveFlag, string ReportSaveFlag, string HospitalID, string SendHospital, string WorkerID)
        {
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Only an unsigned written report (ResultFlag 5 or 6) goes back to 4. The report
                // date and both reporters are cleared, and WorkerID is recorded as Operator. When
                // no row matches, false is returned before the report is touched.
                if (db.Execute("update Exam_Apply set ResultFlag = 4, ReportDate = null, Reporter1 = null, Reporter2 = null, Operator = @p2"
                    + " where ExamNo = @p0 and HospitalID = @p1 and ResultFlag in (5, 6)", ExamNo, HospitalID, WorkerID) == 0) return false;
                // The Exam_Report row stays but its text columns are nulled. A later save still
                // deletes and reinserts it through SaveReport.
                db.Execute("update Exam_Report set ExamParameter = null, ExamImpression = null, ExamDescription = null, ExamAdvice = null, ExamReport = null, Memo = null,"
                    + " AbnormalFlag = null where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                db.Commit();
            }
            return true;
        }

        #endregion

        #region 对照（HIS与PACS/LIS的对照页面用）

        /// <summary>
        /// The Flag value that makes each SaveBilingual* method insert. Any other value, null
        /// included, means update.
        /// </summary>
        const string Insert = "Insert";

        /// <summary>The hospital (HospitalID, HospitalName).</summary>
        public static DataTable GetHospitalList(string HospitalID)
        {
            // At most the given hospital, read from G_B_hospital.
            return CBase.myDataTable("select HospitalID, HospitalName from G_B_hospital where HospitalID = @p0", HospitalID);
        }

        /// <summary>The mapping of the hospital (alias a): HospitalID, HospitalName, HospitalIDPacs, HospitalIDList; the WHERE clause
        /// takes its values as @p0, @p1, ...</summary>
        public static DataTable GetInterfaceHospitalList(string where, params object[] args)
        {
            // The where text follows alias a and must begin with its own WHERE. args bind to the
            // @p names it uses.
            return CBase.myDataTable("select a.HospitalID, a.HospitalName, a.HospitalIDPacs, a.HospitalIDList from ExamLis_Interface_Hospital a " + where, args);
        }

        /// <summary>Saves the hospital's mapping: Flag "Insert" adds it, any other changes it.</summary>
        public static bool SaveBilingualHospitalID(string HospitalID, string HospitalName, string HospitalIDPacs, string HospitalIDList, string Flag)
        {
            // The result says whether a row was written. An update of a hospital that has no
            // mapping changes nothing and gives false. The update keys on HospitalID alone.
            return (Flag == Insert
                ? CBase.ExecuteSql("insert into ExamLis_Interface_Hospital (HospitalID, HospitalName, HospitalIDPacs, HospitalIDList) values (@p0, @p1, @p2, @p3)", HospitalID, HospitalName, HospitalIDPacs, HospitalIDList)
                : CBase.ExecuteSql("update ExamLis_Interface_Hospital set HospitalName = @p1, HospitalIDPacs = @p2, HospitalIDList = @p3 where HospitalID = @p0", HospitalID, HospitalName, HospitalIDPacs, HospitalIDList)) > 0;
        }

        public static bool DelBilingualHospital(string HospitalID)
        {
            // True only when a mapping row was removed.
            return CBase.ExecuteSql("delete from ExamLis_Interface_Hospital where HospitalID = @p0", HospitalID) > 0;
        }

        public static int IsExistBilingualHospital(string HospitalID)
        {
            // Returns the count rather than a bool; 0 means the hospital has no mapping.
            return Convert.ToInt32(CBase.GetScalar("select count(*) from ExamLis_Interface_Hospital where HospitalID = @p0", HospitalID));
        }

        /// <summary>Maps the hospital to its own name in the PACS and the LIS.</summary>
        public static bool BilingualHospital(string HospitalID)
        {
            // Deletes the hospital's mapping and inserts one from G_B_hospital, with HospitalName
            // used as both codes. A hospital missing from G_B_hospital ends up with no mapping.
            return Rebuild("delete from ExamLis_Interface_Hospital where HospitalID = @p0",
                "insert into ExamLis_Interface_Hospital (HospitalID, HospitalName, HospitalIDPacs, HospitalIDList) select HospitalID, HospitalName, HospitalName, HospitalName from G_B_hospital where HospitalID = @p0", HospitalID);
        }

        /// <summary>Replaces a mapping with the automatic one in one transaction.</summary>
        static bool Rebuild(string delete, string insert, params object[] args)
        {
            // The delete and the insert receive the same args, so both statements must use the
            // same @p names for the same values. The delete runs first, so the insert starts from
            // an empty set for the scope the delete covers. The only return value is true.
            using (var db = new CBase())
            {
                db.BeginTransaction();
                db.Execute(delete, args);
                db.Execute(insert, args);
                db.Commit();
            }
            return true;
        }

        /// <summary>The departments' mapping (alias a): DeptID, DeptName, DeptIDPacs, DeptIDList.</summary>
        public static DataTable GetInterfaceDeptList(string where)
        {
            // The select takes DeptName from the expression Exam_base.DeptName returns for
            // a.DeptID, not from a column of the mapping. The where text carries its values
            // itself, since no args are passed.
            return CBase.myDataTable("select a.DeptID, " + Exam_base.DeptName("a.DeptID") + " DeptName, a.DeptIDPacs, a.DeptIDList from ExamLis_Interface_Dept a " + where + " order by a.DeptID");
        }

        public static bool SaveBilingualDept(string DeptID, string DeptIDPacs, string DeptIDList, string Flag, string HospitalID)
        {
            // The update keys on DeptID and HospitalID and changes only the two codes.
            return (Flag == Insert
                ? CBase.ExecuteSql("insert into ExamLis_Interface_Dept (DeptID, DeptIDPacs, DeptIDList, HospitalID) values (@p0, @p1, @p2, @p3)", DeptID, DeptIDPacs, DeptIDList, HospitalID)
                : CBase.ExecuteSql("update ExamLis_Interface_Dept set DeptIDPacs = @p1, DeptIDList = @p2 where DeptID = @p0 and HospitalID = @p3", DeptID, DeptIDPacs, DeptIDList, HospitalID)) > 0;
        }

        public static bool DelBilingualDept(string DeptID, string HospitalID)
        {
            // True only when a mapping row was removed.
            return CBase.ExecuteSql("delete from ExamLis_Interface_Dept where DeptID = @p0 and HospitalID = @p1", DeptID, HospitalID) > 0;
        }

        public static int IsExistBilingualDept(string DeptID, string HospitalID)
        {
            return Convert.ToInt32(CBase.GetScalar("select count(*) from ExamLis_Interface_Dept where DeptID = @p0 and HospitalID = @p1", DeptID, HospitalID));
        }

        /// <summary>Maps every department to its name.</summary>
        public static bool BilingualDept(string HospitalID)
        {
            // Rebuilds the mapping from G_B_Dept with DeptName as both codes. Afterwards it holds
            // exactly the hospital's departments in G_B_Dept.
            return Rebuild("delete from ExamLis_Interface_Dept where HospitalID = @p0",
                "insert into ExamLis_Interface_Dept (DeptID, DeptIDPacs, DeptIDList, HospitalID) select DeptID, DeptName, DeptName, HospitalID from G_B_Dept where HospitalID = @p0", HospitalID);
        }

        /// <summary>The workers' mapping (alias a): WorkerID, Name, NamePacs, NameLis.</summary>
        public static DataTable GetInterfaceWorkerList(string where)
        {
            // The where text carries its values itself, since no args are passed.
            return CBase.myDataTable("select a.WorkerID, a.Name, a.NamePacs, a.NameLis from ExamLis_Interface_Worker a " + where + " order by a.WorkerID");
        }

        public static bool SaveBilingualWorker(string WorkerID, string WorkerName, string NamePacs, string NameLis, string Flag, string HospitalID)
        {
            // Unlike the department mapping, the worker row stores its own Name, and the update
            // rewrites it too.
            return (Flag == Insert
                ? CBase.ExecuteSql("insert into ExamLis_Interface_Worker (WorkerID, Name, NamePacs, NameLis, HospitalID) values (@p0, @p1, @p2, @p3, @p4)", WorkerID, WorkerName, NamePacs, NameLis, HospitalID)
                : CBase.ExecuteSql("update ExamLis_Interface_Worker set Name = @p1, NamePacs = @p2, NameLis = @p3 where WorkerID = @p0 and HospitalID = @p4", WorkerID, WorkerName, NamePacs, NameLis, HospitalID)) > 0;
        }

        public static bool DelBilingualWorker(string WorkerID, string HospitalID)
        {
            // True only when a mapping row was removed.
            return CBase.ExecuteSql("delete from ExamLis_Interface_Worker where WorkerID = @p0 and HospitalID = @p1", WorkerID, HospitalID) > 0;
        }

        /// <summary>Is the worker mapped already?</summary>
        public static bool IsExistBilingualWorker_New(string WorkerID, string HospitalID)
        {
            // This check returns a bool, while the other IsExist methods return the count.
            return Convert.ToInt32(CBase.GetScalar("select count(*) from ExamLis_Interface_Worker where WorkerID = @p0 and HospitalID = @p1", WorkerID, HospitalID)) > 0;
        }

        /// <summary>Maps every worker to his name.</summary>
        public static bool BilingualWorker(string HospitalID)
        {
            // Copies each worker's Name into all three name columns.
            return Rebuild("delete from ExamLis_Interface_Worker where HospitalID = @p0",
                "insert into ExamLis_Interface_Worker (WorkerID, Name, NamePacs, NameLis, HospitalID) select WorkerID, Name, Name, Name, HospitalID from G_B_Worker where HospitalID = @p0", HospitalID);
        }

        /// <summary>The exam ('0') or lab ('1') classes (ExamClass).</summary>
        public static DataTable GetExamLisClass(string ExamLisFlag, string HospitalID)
        {
            // Ordered by SerialNo rather than by class name.
            return CBase.myDataTable("select ExamClass from G_B_ExamLis_Class where ExamLisFlag = @p0 and HospitalID = @p1 order by SerialNo", ExamLisFlag, HospitalID);
        }

        /// <summary>Whether a class is an exam ("0") or a lab ("1") class ("" for an unknown class).</summary>
        public static string GetExamLisFlag(string ExamClass, string HospitalID)
        {
            // Gives "" when the class is unknown for this hospital.
            object v = CBase.GetScalar("select ExamLisFlag from G_B_ExamLis_Class where ExamClass = @p0 and HospitalID = @p1", ExamClass, HospitalID);
            return v == null ? "" : v.ToString();
        }

        /// <summary>The classes' mapping (alias a): ExamClass, ExamLisFlag, Modality, Flag; the WHERE clause takes its values as @p0, @p1, ...</summary>
        public static DataTable GetInterfaceExamLisClassList(string where, params object[] args)
        {
            // args bind to the @p names that the where text uses.
            return CBase.myDataTable("select a.ExamClass, a.ExamLisFlag, a.Modality, a.Flag from ExamLis_Interface_Class a " + where + " order by a.ExamClass", args);
        }

        public static bool SaveBilingualExamLisClassList(string ExamClass, string ExamLisFlag, string Modality, string Flag, string HospitalID)
        {
            // The Flag parameter here switches between insert and update; it is not the Flag
            // column the list reads. The update keys on class, flag and hospital and can change
            // only Modality.
            return (Flag == Insert
                ? CBase.ExecuteSql("insert into ExamLis_Interface_Class (ExamClass, ExamLisFlag, Modality, HospitalID) values (@p0, @p1, @p2, @p3)", ExamClass, ExamLisFlag, Modality, HospitalID)
                : CBase.ExecuteSql("update ExamLis_Interface_Class set Modality = @p2 where ExamClass = @p0 and ExamLisFlag = @p1 and HospitalID = @p3", ExamClass, ExamLisFlag, Modality, HospitalID)) > 0;
        }

        public static bool DelBilingualExamLisClass(string ExamClass, string ExamLisFlag, string HospitalID)
        {
            // Deletes only the row of the given flag; a class mapped under both flags keeps the
            // other one.
            return CBase.ExecuteSql("delete from ExamLis_Interface_Class where ExamClass = @p0 and ExamLisFlag = @p1 and HospitalID = @p2", ExamClass, ExamLisFlag, HospitalID) > 0;
        }

        public static int IsExistBilingualExamLisClass(string ExamClass, string ExamLisFlag, string HospitalID)
        {
            // Count of rows for the class under the given flag; 0 means not mapped.
            return Convert.ToInt32(CBase.GetScalar("select count(*) from ExamLis_Interface_Class where ExamClass = @p0 and ExamLisFlag = @p1 and HospitalID = @p2", ExamClass, ExamLisFlag, HospitalID));
        }

        /// <summary>Maps every class of the kind to its own name as the modality.</summary>
        public static bool BilingualExamLisClass(string ExamLisFlag, string HospitalID)
        {
            // The delete is limited to the given flag, so the other flag's rows stay. Each class
            // gets its own ExamClass as Modality.
            return Rebuild("delete from ExamLis_Interface_Class where ExamLisFlag = @p0 and HospitalID = @p1",
                "insert into ExamLis_Interface_Class (ExamClass, ExamLisFlag, Modality, HospitalID) select ExamClass, ExamLisFlag, ExamClass, HospitalID from G_B_ExamLis_Class where ExamLisFlag = @p0 and HospitalID = @p1", ExamLisFlag, HospitalID);
        }

        /// <summary>The items' mapping (alias a): ItemID, ItemName, ItemIDLis, ItemNameLis, ExamLisFlag.</summary>
        public static DataTable GetInterfaceExamItemList(string where)
        {
            // The where text carries its values itself, since no args are passed.
            return CBase.myDataTable("select a.ItemID, a.ItemName, a.ItemIDLis, a.ItemNameLis, a.ExamLisFlag from ExamLis_Interface_ExamItem a " + where + " order by a.ItemID");
        }

        public static bool SaveBilingualExamItem(string ClinicCode, string ClinicName, string ExamLisFlag, string ItemIDLis, string ItemNameLis, string HospitalID, string Flag)
        {
            // ClinicCode and ClinicName are stored as ItemID and ItemName. The update keys on
            // ItemID, flag and hospital and rewrites the name and both LIS fields.
            return (Flag == Insert
                ? CBase.ExecuteSql("insert into ExamLis_Interface_ExamItem (ItemID, ItemName, ExamLisFlag, ItemIDLis, ItemNameLis, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5)", ClinicCode, ClinicName, ExamLisFlag, ItemIDLis, ItemNameLis, HospitalID)
                : CBase.ExecuteSql("update ExamLis_Interface_ExamItem set ItemName = @p1, ItemIDLis = @p3, ItemNameLis = @p4 where ItemID = @p0 and ExamLisFlag = @p2 and HospitalID = @p5", ClinicCode, ClinicName, ExamLisFlag, ItemIDLis, ItemNameLis, HospitalID)) > 0;
        }

        public static bool DelBilingualExamItem(string ClinicCode, string ExamLisFlag, string HospitalID)
        {
            // True only when a mapping row was removed.
            return CBase.ExecuteSql("delete from ExamLis_Interface_ExamItem where ItemID = @p0 and ExamLisFlag = @p1 and HospitalID = @p2", ClinicCode, ExamLisFlag, HospitalID) > 0;
        }

        public static int IsExistBilingualExamItem(string ClinicCode, string ExamLisFlag, string HospitalID)
        {
            // Count of mappings for the code under the given flag; 0 means not mapped.
            return Convert.ToInt32(CBase.GetScalar("select count(*) from ExamLis_Interface_ExamItem where ItemID = @p0 and ExamLisFlag = @p1 and HospitalID = @p2", ClinicCode, ExamLisFlag, HospitalID));
        }

        /// <summary>The clinic items of the class whose name another item of the class has too (ClinicCode).</summary>
        public static DataTable IsExit_ExamItem(string ClinicClass, string HospitalID)
        {
            // The inner query finds the names used by more than one item of the class; the outer
            // query lists every code that carries such a name. Example: codes E1 and E7 both named
            // X give both E1 and E7, and a name used once gives none. @p0 and @p1 each appear
            // twice and bind the same values.
            return CBase.myDataTable("select ClinicCode from Clinic_Item where ClinicClass = @p0 and HospitalID = @p1 and ClinicName in"
                + " (select ClinicName from Clinic_Item where ClinicClass = @p0 and HospitalID = @p1 group by ClinicName having count(*) > 1) order by ClinicCode", ClinicClass, HospitalID);
        }

        /// <summary>Maps the lab items and then the lab clinic items ('E') not among them to themselves.</summary>
        public static bool BilingualExamItem(string ExamLisFlag, string HospitalID)
        {
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Only this flag's rows are cleared before the rebuild.
                db.Execute("delete from ExamLis_Interface_ExamItem where ExamLisFlag = @p0 and HospitalID = @p1", ExamLisFlag, HospitalID);
                // First, every item of G_B_Lis_Item maps to itself under the given flag.
                db.Execute("insert into ExamLis_Interface_ExamItem (ItemID, ItemName, ExamLisFlag, ItemIDLis, ItemNameLis, HospitalID)"
                    + " select ItemID, ItemName, @p0, ItemID, ItemName, HospitalID from G_B_Lis_Item where HospitalID = @p1", ExamLisFlag, HospitalID);
                // Then clinic items of class 'E' are added unless their code was just inserted as
                // a lab item, so a code found in both sources appears once, with the lab item's
                // name. The NOT IN reads the rows that the previous insert wrote in this
                // transaction, so the two inserts must run in this order.
                db.Execute("insert into ExamLis_Interface_ExamItem (ItemID, ItemName, ExamLisFlag, ItemIDLis, ItemNameLis, HospitalID)"
                    + " select ClinicCode, ClinicName, @p0, ClinicCode, ClinicName, HospitalID from Clinic_Item where ClinicClass = 'E' and HospitalID = @p1"
                    + " and ClinicCode not in (select ItemID from ExamLis_Interface_ExamItem where ExamLisFlag = @p0 and HospitalID = @p1)", ExamLisFlag, HospitalID);
                db.Commit();
            }
            return true;
        }

        /// <summary>The specimen places of the LIS (PlaceID, PlaceName).</summary>
        public static DataTable GetPlaceName(string HospitalID)
        {
            // Place names of the LIS specimen table, ordered by PlaceID.
            return CBase.myDataTable("select PlaceID, PlaceName from G_B_Lis_Specimen_Place where HospitalID = @p0 order by PlaceID", HospitalID);
        }

        /// <summary>The specimen places' mapping: PlaceID, PlaceName, PlaceNameLis.</summary>
        public static DataTable GetPlaceNameTable(string HospitalID)
        {
            // Every specimen mapping of the hospital, through GetSpecimenPlaceTable with
            // HospitalID bound to @p0.
            return GetSpecimenPlaceTable(" where a.HospitalID = @p0", HospitalID);
        }

        public static DataTable GetSpecimenPlaceTable(string where, params object[] args)
        {
            // The where text follows alias a; args bind to the @p names it uses.
            return CBase.myDataTable("select a.PlaceID, a.PlaceName, a.PlaceNameLis from ExamLis_Interface_SpecimenPlace a " + where + " order by a.PlaceID", args);
        }

        /// <summary>Saves a place's mapping: Flag "Insert" adds it, any other changes the mapping to OldPlaceNameLis.</summary>
        public static bool SaveBilingualSpecimenPlace(string PlaceID, string PlaceName, string OldPlaceNameLis, string PlaceNameLis, string Flag, string HospitalID)
        {
            // The update finds the row by PlaceName together with the old LIS name, which is
            // passed fifth as @p4. It can change PlaceID and the LIS name, but not PlaceName.
            // Example: PlaceName 'Blood' with old 'BLD' and new 'BL01' updates the row that had
            // 'BLD'.
            return (Flag == Insert
                ? CBase.ExecuteSql("insert into ExamLis_Interface_SpecimenPlace (PlaceID, PlaceName, PlaceNameLis, HospitalID) values (@p0, @p1, @p2, @p3)", PlaceID, PlaceName, PlaceNameLis, HospitalID)
                : CBase.ExecuteSql("update ExamLis_Interface_SpecimenPlace set PlaceID = @p0, PlaceNameLis = @p2 where PlaceName = @p1 and PlaceNameLis = @p4 and HospitalID = @p3", PlaceID, PlaceName, PlaceNameLis, HospitalID, OldPlaceNameLis)) > 0;
        }

        public static bool DelBilingualSpecimenPlace(string PlaceName, string PlaceNameLis, string HospitalID)
        {
            // Here, as in the update, the pair PlaceName and PlaceNameLis identifies the row, not
            // PlaceID.
            return CBase.ExecuteSql("delete from ExamLis_Interface_SpecimenPlace where PlaceName = @p0 and PlaceNameLis = @p1 and HospitalID = @p2", PlaceName, PlaceNameLis, HospitalID) > 0;
        }

        public static int IsExistBilingualSpecimenPlace(string PlaceName, string PlaceNameLis, string HospitalID)
        {
            // Count of rows with this exact pair; 0 means the pair is not mapped yet.
            return Convert.ToInt32(CBase.GetScalar("select count(*) from ExamLis_Interface_SpecimenPlace where PlaceName = @p0 and PlaceNameLis = @p1 and HospitalID = @p2", PlaceName, PlaceNameLis, HospitalID));
        }

        /// <summary>Maps every specimen place to its name.</summary>
        public static bool BilingualSpecimenPlace(string HospitalID)
        {
            // Rebuilds the mapping from G_B_Lis_Specimen_Place with each place's name as its LIS
            // name.
            return Rebuild("delete from ExamLis_Interface_SpecimenPlace where HospitalID = @p0",
                "insert into ExamLis_Interface_SpecimenPlace (PlaceID, PlaceName, PlaceNameLis, HospitalID) select PlaceID, PlaceName, PlaceName, HospitalID from G_B_Lis_Specimen_Place where HospitalID = @p0", HospitalID);
        }

        #endregion
    }
}
