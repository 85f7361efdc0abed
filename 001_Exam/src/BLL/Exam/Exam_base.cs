/*
 * Creates and manages exam requests by splitting the screens' packed strings ('|' between records,
 * ',' between fields) and writing the result through one CBase transaction per operation.
 * Exam_Insert opens a request at ResultFlag 1 with BillFlag 0, along with its items, fee items, an
 * empty report and, for outpatients, a visit and a pre-bill. Later calls move the request on only
 * from certain states: Exam_Save confirms it (4), Exam_ConfirmCancel takes it back to 1, and
 * Exam_Cancel sets 9. Money charged to Pat_Prepay is tracked through Outp_PreBill.ChargeFlag, so a
 * refund returns only what was charged. Query methods share SQL fragments that assume the request
 * table has the alias a.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using DAL;

namespace BLL.Exam
{
    /// <summary>Exam requests: opening, changing, deleting, cancelling and confirming them, their items and fees, and the
    /// dictionaries the request screens bind. Query methods take the callers' WHERE predicates as they are given.</summary>
    public class Exam_base
    {
        /// <summary>The request's status text from its ResultFlag.</summary>
        internal const string StatusText = "case a.ResultFlag when 0 then '未校对' when 1 then '申请' when 2 then '收到申请' when 3 then '已预约' when 4 then '已确认'"
            + " when 5 then '已检查' when 6 then '已写报告' when 7 then '已发报告' when 8 then '已打印报告' when 9 then '取消' else '' end";

        /// <summary>
        /// Returns a correlated subquery, not a value: deptColumn is pasted in as SQL text and
        /// HospitalID is taken from alias a, so the outer query must alias its table as a. For
        /// example, DeptName("a.ReqDept") gives the name of the requesting department, or NULL when
        /// no department matches.
        /// </summary>
        internal static string DeptName(string deptColumn) =>
            "(select DeptName from G_B_Dept where DeptID = " + deptColumn + " and HospitalID = a.HospitalID)";

        /// <summary>
        /// Same pattern as DeptName for G_B_Worker: the column text is spliced in and alias a must
        /// be in scope in the outer query.
        /// </summary>
        internal static string WorkerName(string workerColumn) =>
            "(select Name from G_B_Worker where WorkerID = " + workerColumn + " and HospitalID = a.HospitalID)";

        /// <summary>'|'-terminated records of ','-separated fields; a record's leading comma (one layout of the callers) is dropped.</summary>
        internal static List<string[]> Records(string packed)
        {
            // Blank records are skipped, including the empty one after a final '|', so
            // "1,A,B|,2,C|" gives ["1","A","B"] and ["2","C"]. A null input gives an empty list.
            var r = new List<string[]>();
            foreach (var rec in (packed ?? "").Split('|'))
            {
                if (rec.Trim() == "") continue;
                // Only one leading comma is removed. Empty fields inside a record are kept, so
                // field positions stay fixed for the F(record, index) lookups.
                r.Add((rec.StartsWith(",") ? rec.Substring(1) : rec).Split(','));
            }
            return r;
        }

        /// <summary>
        /// Null, blank or unparseable text gives 0, which callers use as the default amount or
        /// number. Invariant culture with NumberStyles.Any reads "1,234.5" as 1234.5. Callers that
        /// cast with (int) truncate, so "2.7" becomes 2.
        /// </summary>
        internal static decimal Num(string s)
        {
            decimal d;
            return decimal.TryParse((s ?? "").Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>
        /// Parses with the current culture. Anything unparseable, including null, becomes
        /// DBNull.Value, so the column is written as NULL rather than as a default date.
        /// </summary>
        internal static object Date(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, out d) ? (object)d : DBNull.Value;
        }

        /// <summary>
        /// An index past the end of a short record gives "" instead of throwing. Combined with Num,
        /// a missing numeric field therefore counts as 0.
        /// </summary>
        static string F(string[] f, int i) => i < f.Length ? f[i] : "";

        #region 申请的保存、删除、取消、确认

        /// <summary>Saves a request (Flag "2": replaces the one with that number): 1 the request, 2 its items and fee items,
        /// 3 an empty report, 4 the inpatient's order, 5 the patient's details (when the dialog gave any), 6 the outpatient pre-bill (charged from the
        /// prepay when the fee data says YES). A request without items is refused (false).</summary>
        public static bool Exam_Insert(string ExamNo, string InsertExamApply, string ItemData, string BillItemData, string InsertExamLis,
            string InsertExamOrDo, string InterfaceData, string WorkerID, string HospitalID, string Flag, string sParameter,
            string InsertFeeData, string ApplySaveFlag, string Mode, string notes)
        {
            // Items are parsed before any database work, so a request without items, or without a
            // number, is refused without touching the database.
            var items = Records(ItemData);
            if (items.Count == 0 || string.IsNullOrEmpty(ExamNo)) return false;
            // InsertExamApply is one comma-separated record. Fields 1–28 bind to @p2–@p29 and
            // fields 29–32 bind to @p31–@p34, because @p30 is derived from the order number. Field
            // 0 is not read.
            var f = InsertExamApply.Split(',');
            // A blank admission ID becomes "0". "0" marks an outpatient, and the Outp_Visit row
            // and the pre-bill further down are written only in that case.
            string patientID = F(f, 24), admissionID = F(f, 26) == "" ? "0" : F(f, 26), visitNo = F(f, 27), orderNo = F(f, 28);
            // Every write in this method goes through this one connection and its transaction, so
            // all tables are committed together at the end.
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Flag "2" replaces an existing request. That is allowed only while the request is
                // at most 收到申请 (ResultFlag ≤ 2) and unbilled. Its rows in the six tables are then
                // removed and written again below.
                if (Flag == "2")
                {
                    var old = db.Query("select ResultFlag, BillFlag from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                    // A missing request, one past state 2, or a billed one is refused.
                    if (old.Rows.Count == 0 || Convert.ToInt32(old.Rows[0]["ResultFlag"]) > 2 || Convert.ToInt32(old.Rows[0]["BillFlag"]) != 0) return false;
                    foreach (var t in new[] { "Exam_Apply", "Exam_Item", "Exam_Bill_Item", "Outp_PreBill", "Exam_Report", "ExamLis_Interface_Apply" })
                        db.Execute("delete from " + t + " where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                }
                // ResultFlag is fixed at 1 (申请), BillFlag at 0, and ApplyHospitalID repeats @p1.
                // BedNo comes from the patient's admission row and is NULL when none matches.
                // OrderSubNo (@p30) is "1" when an order number is present and "0" otherwise. In
                // field 11 (ExamSubClass), '$' stands for ',' because ',' separates the fields, so
                // "A$B" is stored as "A,B". ReqDate and SpecimenDate become NULL when unparseable.
                db.Execute("insert into Exam_Apply (ExamNo, HospitalID, Name, Sex, DateOfBirth, FeeType, ClinicSYMP, PHYSSIGN, RELEVANTLis, RELEVANTDiag, ClinicDiag,"
                    + " ExamClass, ExamSubClass, PriorityFlag, PerformDept, PatientSource, OrganizationName, ReqDate, ReqDept, ReqDoctor, ReqMemo, SpecimenDate,"
                    + " ExamDevice, Cost, Fee, PatientID, ExamPatientID, AdmissionID, VisitNo, OrderNo, OrderSubNo, DoseOnceQty, ApplyFlag, IssuedFlag, RecipeNo,"
                    + " ResultFlag, BillFlag, ApplySaveFlag, ApplyHospitalID, Operator, BedNo)"
                    + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21,"
                    + " @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, 1, 0, @p35, @p1, @p36,"
                    + " (select RoomBedNo from Pat_In_Hospital where PatientID = @p25 and AdmissionID = @p27 and HospitalID = @p1))",
                    ExamNo, HospitalID, F(f, 1), F(f, 2), F(f, 3), F(f, 4), F(f, 5), F(f, 6), F(f, 7), F(f, 8), F(f, 9),
                    F(f, 10), F(f, 11).Replace('$', ','), F(f, 12), F(f, 13), (int)Num(F(f, 14)), F(f, 15), Date(F(f, 16)), F(f, 17), F(f, 18), F(f, 19), Date(F(f, 20)),
                    F(f, 21), Num(F(f, 22)), Num(F(f, 23)), patientID, F(f, 25), admissionID, visitNo, orderNo, orderNo == "0" || orderNo == "" ? "0" : "1",
                    F(f, 29), F(f, 30), F(f, 31), F(f, 32), ApplySaveFlag, WorkerID);
                // Item layout is "no,priceCode,name,cost,fee". The item number is truncated to an
                // int, and missing cost or fee is stored as 0.
                foreach (var it in items)
                    db.Execute("insert into Exam_Item (ExamNo, ExamItemNo, ExamPriceCode, ExamItem, Cost, Fee, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                        ExamNo, (int)Num(F(it, 0)), F(it, 1), F(it, 2), Num(F(it, 3)), Num(F(it, 4)), HospitalID);
                // Fee numbers are handed out only to fee items whose own number (field 1) is
                // blank, counting 1, 2, 3 over those blanks. For example, the numbers blank, "5",
                // blank give 1, 5, 2.
                int feeNo = 0;
                // Fee item layout is
                // "itemNo,feeNo,class,code,name,spec,unit,cost,fee,deptID,deptName,amount". Field
                // 10 is not stored.
                foreach (var b in Records(BillItemData))
                {
                    // A blank amount counts as 1, and the unit price is cost ÷ amount: cost 30
                    // with amount 3 gives price 10. An explicit amount of 0 stores price 0 instead
                    // of dividing by zero.
                    decimal amount = F(b, 11) == "" ? 1 : Num(F(b, 11));
                    db.Execute("insert into Exam_Bill_Item (ExamNo, ExamItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Cost, Fee, PerformDept, Amount, Price, HospitalID)"
                        + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                        ExamNo, (int)Num(F(b, 0)), F(b, 1) == "" ? ++feeNo : (int)Num(F(b, 1)), F(b, 2), F(b, 3), F(b, 4), F(b, 5), F(b, 6), Num(F(b, 7)), Num(F(b, 8)),
                        F(b, 9), amount, amount == 0 ? 0 : Num(F(b, 7)) / amount, HospitalID);
                }
                // An empty report row is created with the request. A replacement (Flag "2")
                // deletes it first, so there is only one per request.
                db.Execute("insert into Exam_Report (ExamNo, HospitalID) values (@p0, @p1)", ExamNo, HospitalID);
                // The patient details record has 32 fields. Field 0 is ExamPatientID, 1 is
                // PatientID, and 30 is the enter date.
                var lis = (InsertExamLis ?? "").Split(',');
                // Kept unless the details dialog gave a field of its own (not the request's name 4, sex 6, birthday 7 or fee type 17).
                if (lis.Length >= 32 && (F(lis, 0) != "" || F(lis, 1) != "") && Enumerable.Range(2, 28).Except(new[] { 4, 6, 7, 17 }).Any(i => lis[i] != ""))
                {
                    // Removes the patient's previous details, matched by whichever of the two IDs
                    // is non-blank. The "<> ''" guards keep a blank ID from matching every row
                    // that has a blank ID.
                    db.Execute("delete from ExamLis_Pat_Info where HospitalID = @p0 and ((PatientID = @p1 and @p1 <> '') or (ExamPatientID = @p2 and @p2 <> ''))", HospitalID, F(lis, 1), F(lis, 0));
                    // 33 parameters: the 32 detail fields in order, then HospitalID as @p32. Only
                    // the enter date (index 30) is converted to a date; the other fields are
                    // stored as text.
                    var args = new object[33];
                    for (int i = 0; i < 32; i++) args[i] = lis[i];
                    args[30] = Date(lis[30]);
                    args[32] = HospitalID;
                    db.Execute("insert into ExamLis_Pat_Info (ExamPatientID, PatientID, OutPNo, InPNo, Name, EnName, Sex, Birthday, Country, Native, Nation, BloodType,"
                        + " RhBloodType, CertificateClass, CertificateNo, Marriage, Occupation, FeeType, Imp_person, Address, ZipCode, Email, MobilePhone, HomePhone,"
                        + " BusinessPhone, Fax, InsuranceType, InsuranceID, PhoneticCode, WangCode, EnterDate, Operator, HospitalID) values ("
                        + string.Join(", ", Enumerable.Range(0, 33).Select(i => "@p" + i)) + ")", args);
                }
                // The inpatient order needs at least 17 fields. It is written only for a new
                // request, because a replacement keeps the order row written the first time.
                var o = (InsertExamOrDo ?? "").Split(',');
                if (o.Length >= 17 && Flag != "2")
                    db.Execute("insert into Inp_Orders (PatientID, AdmissionID, OrderNo, DoseOnceQty, RepeatIndicator, OrderClass, OrderText, OrderSubNo, StartDateTime,"
                        + " OrderDept, OrderDoctor, Frequency, OrderStatus, BillingAttr, StopFlag, HospitalID, ExecID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8,"
                        + " @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16)",
                        o[0], o[1], (int)Num(o[2]), o[3], o[4], o[5], o[6], (int)Num(o[7]), Date(o[8]), o[9], o[10], o[11], o[12], o[13], o[14], o[15], o[16]);
                // The text before the first '|' becomes ApplyID, and the whole interface string is
                // stored unchanged as ApplyData.
                if (!string.IsNullOrEmpty(InterfaceData))
                    db.Execute("insert into ExamLis_Interface_Apply (ApplyID, ExamNo, ApplyData, HospitalID) values (@p0, @p1, @p2, @p3)",
                        InterfaceData.Split('|')[0], ExamNo, InterfaceData, HospitalID);
                // An outpatient visit row is added only when no row with that VisitNo exists. It
                // takes its department, doctor and diagnosis from request fields 17, 18 and 9,
                // with the current time as the visit date.
                if (admissionID == "0" && visitNo != "" && Convert.ToInt32(db.Scalar("select count(*) from Outp_Visit where VisitNo = @p0 and HospitalID = @p1", visitNo, HospitalID)) == 0)
                    db.Execute("insert into Outp_Visit (VisitNo, PatientID, VisitDate, DeptID, DoctorID, DiagDesc, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                        visitNo, patientID, DateTime.Now, F(f, 17), F(f, 18), F(f, 9), HospitalID);
                // The pre-bill, and any prepay charge, exists only for outpatients (admission
                // "0").
                if (admissionID == "0") PreBill(db, ExamNo, HospitalID, InsertFeeData);
                db.Commit();
            }
            return true;
        }

        /// <summary>Writes the outpatient pre-bill of the fee data ("master@items"); with YES in the master, charges it to the prepay.</summary>
        static void PreBill(CBase db, string examNo, string hospitalID, string feeData)
        {
            // Without a '@' separating master from items there is nothing to bill, and the method
            // writes nothing.
            if (string.IsNullOrEmpty(feeData) || feeData.IndexOf('@') < 0) return;
            // Master fields used: 2 patient, 4 order department, 5 order doctor, 6 operator, 8
            // visit number, 9 recipe number, and 13 "YES" to charge the prepay.
            var m = feeData.Substring(0, feeData.IndexOf('@')).Split(',');
            bool charge = F(m, 13) == "YES";
            decimal total = 0;
            // Item records use the fee item layout, with field 11 read here as the invoice class.
            foreach (var it in Records(feeData.Substring(feeData.IndexOf('@') + 1)))
            {
                // ChargeFlag is 1 when the prepay is charged, otherwise 0. Exam_Cancel later sets
                // it to 2 and Exam_ConfirmCancel back to 0.
                db.Execute("insert into Outp_PreBill (VisitNo, RecipeNo, ExamNo, PatientID, OrderDept, OrderDoctor, ItemSortNo, FeeItemNo, PriceClass, PriceCode, PriceName,"
                    + " PriceSpec, Unit, Cost, Fee, PerformDept, InvoiceClass, ChargeFlag, Operator, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10,"
                    + " @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19)",
                    F(m, 8), (int)Num(F(m, 9)), examNo, F(m, 2), F(m, 4), F(m, 5), (int)Num(F(it, 0)), (int)Num(F(it, 1)), F(it, 2), F(it, 3), F(it, 4),
                    F(it, 5), F(it, 6), Num(F(it, 7)), Num(F(it, 8)), F(it, 9), F(it, 11), charge ? 1 : 0, F(m, 6), hospitalID);
                // The debit is the sum of field 7 (cost) over the items: items of 30 and 12.5 take
                // 42.5 off the balance.
                total += Num(F(it, 7));
            }
            if (charge)
            {
                // Only the outpatient prepay row (AdmissionID '0') is debited. Marking the request
                // billed afterwards stops Delete_Exam and a Flag "2" replacement from touching it.
                db.Execute("update Pat_Prepay set Balance = Balance - @p0 where PatientID = @p1 and AdmissionID = '0' and HospitalID = @p2", total, F(m, 2), hospitalID);
                db.Execute("update Exam_Apply set BillFlag = 1 where ExamNo = @p0 and HospitalID = @p1", examNo, hospitalID);
            }
        }

        /// <summary>Deletes a request that is not billed and not past 收到申请, with its items, fees, report and order;
        /// false when its order has been executed (status "4") or the request may no longer be deleted.</summary>
        public static bool Delete_Exam(string ExamNo, string HospitalID, string PatientID, string AdmissionID, string Mode, string OrderStatus,
            string PrescriptionNo, string VisitID, string OrderNo, string OrderSubNo)
        {
            // Order status "4" means executed. The request is then refused before any database
            // work.
            if (OrderStatus == "4") return false;
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // The guard conditions live in the delete itself: zero rows deleted means the
                // request is missing, past 收到申请, or billed, and in each case nothing else is
                // removed.
                if (db.Execute("delete from Exam_Apply where ExamNo = @p0 and HospitalID = @p1 and ResultFlag in (0, 1, 2) and BillFlag = 0", ExamNo, HospitalID) == 0) return false;
                // The same child tables that a Flag "2" replacement clears, keyed by request
                // number.
                foreach (var t in new[] { "Exam_Item", "Exam_Bill_Item", "Outp_PreBill", "Exam_Report", "ExamLis_Interface_Apply" })
                    db.Execute("delete from " + t + " where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                // The inpatient order is removed only when the request carries a real order number
                // (not blank and not "0").
                if (OrderNo != "" && OrderNo != "0")
                    db.Execute("delete from Inp_Orders where PatientID = @p0 and AdmissionID = @p1 and OrderNo = @p2 and HospitalID = @p3", PatientID, AdmissionID, (int)Num(OrderNo), HospitalID);
                db.Commit();
            }
            return true;
        }

        /// <summary>Cancels a billed request (status 取消): what was charged to the prepay goes back to it.</summary>
        public static bool Exam_Cancel(string ExamNo, string PatientID, string HospitalID, string AdmissionID, string WorkerID, string PrescriptionNo,
            string VisitID, string ExamClass)
        {
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Only requests at state 0–2 can be cancelled. Zero rows updated returns false, so
                // a second cancel, or a cancel of a confirmed request, is refused.
                if (db.Execute("update Exam_Apply set ResultFlag = 9, Operator = @p2 where ExamNo = @p0 and HospitalID = @p1 and ResultFlag in (0, 1, 2)", ExamNo, HospitalID, WorkerID) == 0) return false;
                // The refund is the cost of the pre-bill rows that were actually charged
                // (ChargeFlag 1). Uncharged rows are not counted.
                object charged = db.Scalar("select sum(Cost) from Outp_PreBill where ExamNo = @p0 and HospitalID = @p1 and ChargeFlag = 1", ExamNo, HospitalID);
                if (charged != null)
                {
                    // The refund goes to the outpatient prepay row (AdmissionID '0'), the same row
                    // that PreBill debits.
                    db.Execute("update Pat_Prepay set Balance = Balance + @p0 where PatientID = @p1 and AdmissionID = '0' and HospitalID = @p2", Convert.ToDecimal(charged), PatientID, HospitalID);
                    // Flag 2 marks these rows as refunded, so a later refund finds no charged rows
                    // to return again.
                    db.Execute("update Outp_PreBill set ChargeFlag = 2 where ExamNo = @p0 and HospitalID = @p1 and ChargeFlag = 1", ExamNo, HospitalID);
                }
                db.Commit();
            }
            return true;
        }

        /// <summary>Confirms (executes) a request: status 已确认 with the exam date, technicians and memo, its order executed;
        /// the record "master@items|" bills it when the master's bill flag is "1" (charged to the prepay with YES).</summary>
        public static bool Exam_Save(string ExamNo, string ExamDate, string Memo, string PatientID, string AdmissionID, string Technician1,
            string Technician2, string WorkerID, string HospitalID, string SendHospital, string Record, string BillFlag, string DeptID, string PatientSource)
        {
            // Record must be "master@items". Without the '@' nothing is confirmed.
            if (string.IsNullOrEmpty(Record) || Record.IndexOf('@') < 0) return false;
            // Master field 1 is the bill flag ("1" bills the request) and field 13 is "YES" to
            // charge the prepay.
            var m = Record.Substring(0, Record.IndexOf('@')).Split(',');
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Requests already at state 4 or beyond, including cancelled ones (9), are refused
                // because of "ResultFlag < 4". An unparseable exam date is stored as NULL.
                if (db.Execute("update Exam_Apply set ResultFlag = 4, ExamDate = @p2, Technician1 = @p3, Technician2 = @p4, ConfirmMemo = @p5, Operator = @p6"
                    + " where ExamNo = @p0 and HospitalID = @p1 and ResultFlag < 4", ExamNo, HospitalID, Date(ExamDate), Technician1, Technician2, Memo, WorkerID) == 0) return false;
                // The order number is read from the stored request. A blank or non-numeric value
                // becomes order 0 through Num.
                var order = db.Query("select OrderNo from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                // Marks the order executed (status '4'). From then on Delete_Exam refuses when a
                // caller passes that status.
                db.Execute("update Inp_Orders set OrderStatus = '4' where PatientID = @p0 and AdmissionID = @p1 and OrderNo = @p2 and HospitalID = @p3",
                    PatientID, AdmissionID, (int)Num(order.Rows[0]["OrderNo"].ToString()), HospitalID);
                // Billing here depends on the record's master flag, not on the BillFlag parameter.
                if (F(m, 1) == "1")
                {
                    db.Execute("update Exam_Apply set BillFlag = 1 where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                    if (F(m, 13) == "YES")
                    {
                        // The charge is the sum of field 7 over the item records after '@'. For
                        // example, "m@a,b,…,30|a,b,…,12|" totals 42.
                        decimal total = Records(Record.Substring(Record.IndexOf('@') + 1)).Sum(it => Num(F(it, 7)));
                        // Unlike PreBill, this debits the prepay row of the admission that was
                        // passed in, so inpatients are charged here too.
                        db.Execute("update Pat_Prepay set Balance = Balance - @p0 where PatientID = @p1 and AdmissionID = @p2 and HospitalID = @p3", total, PatientID, AdmissionID, HospitalID);
                        // All of the request's pre-bill rows are marked charged, which is the
                        // amount Exam_Cancel and Exam_ConfirmCancel later refund.
                        db.Execute("update Outp_PreBill set ChargeFlag = 1 where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                    }
                }
                db.Commit();
            }
            return true;
        }

        #endregion

        #region 申请查询

        /// <summary>
        /// Shared select list; the screens read the results by these Chinese column aliases.
        /// </summary>
        const string ApplyColumns = "a.ExamNo 检查申请号, a.PatientID 病人ID, a.ExamPatientID 检查病人ID, a.AdmissionID 住院ID, a.OrderNo 医嘱号, a.OrderSubNo 医嘱子号,"
            + " a.RecipeNo 处方号, a.VisitNo 就诊号, a.ExamClass 检查类别, a.ExamSubClass 检查子类别, a.Name 姓名, a.Sex 性别, a.DateOfBirth 出生日期,"
            + " convert(varchar(19), a.ReqDate, 120) 申请日期, a.ReqDept 申请科室, a.ReqDoctor 申请医生, a.PerformDept 执行科室, a.FeeType 费别,"
            + " a.Cost 费用, a.Fee 应收费用, a.BillFlag 收费标志, a.PatientSource PatientSource, a.ResultFlag ResultFlag, a.BedNo 床号";

        /// <summary>Requests matching the predicates (alias a), newest first, with their names and status texts.</summary>
        public static DataTable Get_ExamApply(ArrayList where)
        {
            // 预交金余额 is the sum of the patient's prepay balances for that admission, less the
            // request's fee while an inpatient request is still unbilled. For example, balance 500
            // with fee 120, BillFlag 0 and admission "3" gives 380, while a billed or outpatient
            // request shows 500. With no prepay rows the sum counts as 0.
            return CBase.myDataTable("select " + ApplyColumns + ", " + DeptName("a.ReqDept") + " 申请科室名称, " + WorkerName("a.ReqDoctor") + " 申请医生名称, "
                + DeptName("a.PerformDept") + " 执行科室名称, " + StatusText + " 状态, case when a.BillFlag = 1 then '已收费' else '未收费' end 收费状态,"
                + " isnull((select sum(p.Balance) from Pat_Prepay p where p.PatientID = a.PatientID and p.AdmissionID = a.AdmissionID and p.HospitalID = a.HospitalID), 0)"
                + " - case when a.BillFlag = 1 or a.AdmissionID = '0' then 0 else a.Fee end 预交金余额"
                + " from Exam_Apply a" + CBase.Where(where) + " order by a.ReqDate desc, a.ExamNo desc");
        }

        /// <summary>The request of the WHERE clause ("where a.ExamNo=... and a.HospitalID=...") as the request screen reads it.</summary>
        public static DataTable Get_ExamApplySingle(string where)
        {
            // The caller's text follows "Exam_Apply a " as is, so it must supply the whole clause
            // including "where".
            return CBase.myDataTable("select a.PatientID 病人ID, a.VisitNo 就诊号, a.ExamNo 检查申请序号, a.Name 姓名, a.Sex 性别, a.DateOfBirth 出生日期, a.FeeType 费别,"
                + " a.ExamClass 检查类别, a.PerformDept 执行科室, " + DeptName("a.ReqDept") + " 申请科室名称, a.ReqDept 申请科室, a.ReqDoctor 申请医生,"
                + " convert(varchar(19), a.ReqDate, 120) 申请日期, a.ExamDevice 使用仪器, a.ReqMemo 申请备注, a.ClinicDiag 诊断, a.ClinicSYMP 临床症状, a.PHYSSIGN 体征,"
                + " a.RELEVANTDiag 其他诊断, a.RELEVANTLis 相关化验结果, a.Cost 费用, a.Fee 应收费用, a.ExamSubClass 检查子类别, a.AdmissionID 住院ID, a.PatientSource 病人来源"
                + " from Exam_Apply a " + where);
        }

        public static DataTable Get_ExamItem(string ExamNo, string HospitalID)
        {
            // Items come back in item-number order, the numbers that Exam_Bill_Item rows refer to
            // through ExamItemNo.
            return CBase.myDataTable("select ExamItemNo 项目序号, ExamPriceCode 检查项目代码, ExamItem 检查项目描述, Cost 费用, Fee 应收费用 from Exam_Item"
                + " where ExamNo = @p0 and HospitalID = @p1 order by ExamItemNo", ExamNo, HospitalID);
        }

        /// <summary>
        /// The department-name subquery is written out in full here; it gives the same result as
        /// DeptName("a.PerformDept").
        /// </summary>
        const string BillItemColumns = "a.ExamItemNo 项目序号, a.FeeItemNo 费用项目序号, a.PriceClass 项目类别, a.PriceCode 项目代码, a.PriceName 项目名称,"
            + " a.PriceSpec 项目规格, a.Unit 单位, a.Cost 费用, a.Fee 应收费用, a.PerformDept 执行科室, " + "(select DeptName from G_B_Dept where DeptID = a.PerformDept"
            + " and HospitalID = a.HospitalID) 执行科室名称, a.Amount 数量, a.Price 单价";

        /// <summary>The fee items of a request (alias a; the predicates may also name ExamNo and ExamItemNo without it).</summary>
        public static DataTable Get_ExamBillItem(ArrayList where)
        {
            // Sorted by item and then fee number, so each item's fees are listed together.
            return CBase.myDataTable("select " + BillItemColumns + " from Exam_Bill_Item a" + CBase.Where(where) + " order by a.ExamItemNo, a.FeeItemNo");
        }

        /// <summary>The fee items of a request (ExamNo, HospitalID predicates without alias) for its fee list.</summary>
        public static DataTable Get_ExamItem_Fee(ArrayList where)
        {
            // No alias is used, so the correlated subqueries name Exam_Bill_Item directly, and the
            // predicates must not use a.
            return CBase.myDataTable("select ExamItemNo 项目序号, FeeItemNo 费用序号, (select ClassName from G_B_Price_Class c where c.ClassCode = Exam_Bill_Item.PriceClass"
                + " and c.HospitalID = Exam_Bill_Item.HospitalID) 项目类别, PriceCode 项目代码, PriceName 项目名称, PriceSpec 规格, Unit 单位, Price 单价, Amount 数量,"
                + " Cost 费用, Fee 应收费用, (select DeptName from G_B_Dept d where d.DeptID = Exam_Bill_Item.PerformDept and d.HospitalID = Exam_Bill_Item.HospitalID) 执行科室"
                + " from Exam_Bill_Item" + CBase.Where(where) + " order by ExamItemNo, FeeItemNo");
        }

        /// <summary>One row per fee item of the request (alias a), the request's details repeated on each.</summary>
        public static DataTable Get_ExamBillItem_New(ArrayList where)
        {
            // The inner join drops requests that have no fee items, and it repeats the request
            // columns on every fee row.
            return CBase.myDataTable("select a.Name PatName, a.Sex, a.DateOfBirth, a.FeeType, a.PatientID, a.AdmissionID 住院ID, a.VisitNo 就诊号, a.BedNo 床号,"
                + " a.ExamClass, a.ExamSubClass, a.BillFlag, a.RecipeNo, a.ReqDept 申请科室, " + DeptName("a.ReqDept") + " 申请科室名称, a.ReqDoctor 申请医生, "
                + WorkerName("a.ReqDoctor") + " 申请医生姓名, convert(varchar(19), a.ReqDate, 120) 申请日期, a.Fee, a.Cost, a.PatientSource, a.OrderNo, a.OrderSubNo,"
                + " a.OrderNo 医嘱号, a.OrderSubNo 医嘱子号, a.ResultFlag, " + StatusText + " 状态, b.ExamItemNo 项目序号, b.FeeItemNo 费用项目序号, b.PriceClass 项目类别,"
                + " (select ClassName from G_B_Price_Class c where c.ClassCode = b.PriceClass and c.HospitalID = b.HospitalID) 项目类别名称, b.PriceCode 项目代码,"
                + " b.PriceName 项目名称, b.PriceSpec 项目规格, b.Unit 单位, b.Cost 费用, b.Fee 应收费用, b.PerformDept 执行科室, " + DeptName("b.PerformDept")
                + " 执行科室名称, b.Amount 数量 from Exam_Apply a inner join Exam_Bill_Item b on b.ExamNo = a.ExamNo and b.HospitalID = a.HospitalID"
                + CBase.Where(where) + " order by b.ExamItemNo, b.FeeItemNo");
        }

        /// <summary>The order number of a request: one row OrderNo, OrderSubNo.</summary>
        public static DataTable GetOrderNo(string ExamNo, string HospitalID)
        {
            // Returns no row when the request does not exist.
            return CBase.myDataTable("select OrderNo, OrderSubNo from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
        }

        /// <summary>Whether the worker opened each of the requests (numbers separated by commas) at the hospital.</summary>
        public static bool IsApplyOperator(string ExamNos, string HospitalID, string WorkerID)
        {
            // Empty entries are dropped, so "A,,B," checks A and B. A blank or null list gives
            // false through the length test.
            string[] nos = (ExamNos ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Each number is checked with its own query, and any number not opened by this worker
            // at this hospital makes the result false.
            return nos.Length > 0 && nos.All(no => Convert.ToInt32(CBase.GetScalar("select count(*) from Exam_Apply where ExamNo = @p0 and HospitalID = @p1 and Operator = @p2",
                no, HospitalID, WorkerID)) > 0);
        }

        /// <summary>
        /// select adds columns, from adds a join, and cond is appended after "where 1 = 1", so it
        /// must begin with " and". 年龄 and 注意事项 are selected as empty text. 年龄 is filled in below,
        /// and the order adds the item number only when a join was given.
        /// </summary>
        static DataTable PrintRows(string select, string from, string cond)
        {
            var dt = CBase.myDataTable("select a.ExamNo 检查申请号, a.PatientID 病人ID, a.ExamPatientID 检查病人ID, a.AdmissionID 住院ID, a.VisitNo 就诊号, a.Name 姓名,"
                + " a.FeeType 费别, a.Sex 性别, a.DateOfBirth 出生日期, '' 年龄, a.ClinicDiag 诊断, convert(varchar(19), a.ReqDate, 120) 申请日期, "
                + DeptName("a.ReqDept") + " 申请科室, " + WorkerName("a.ReqDoctor") + " 申请医生, case a.PatientSource when 1 then '门诊' when 2 then '住院'"
                + " when 4 then '体检' when 6 then '外院' else '' end 病人来源, " + DeptName("a.PerformDept") + " 执行科室, '' 注意事项, a.ExamClass 检查类别,"
                + " a.ExamSubClass 检查子类别, a.ClinicSYMP 临床症状, a.Cost 总实收费用, a.Fee 总应收费用, a.HospitalID 医院ID,"
                + " (select HospitalName from G_B_hospital h where h.HospitalID = a.HospitalID) 医院名称, a.BedNo 床号, a.PHYSSIGN 体征, a.RELEVANTLis 相关化验结果,"
                + " a.RELEVANTDiag 其他诊断, a.ReqMemo 申请备注" + select + " from Exam_Apply a" + from + " where 1 = 1" + cond + " order by a.ExamNo" + (from == "" ? "" : ", i.ExamItemNo"));
            foreach (DataRow r in dt.Rows)
            {
                // An unparseable or empty birth date leaves 年龄 as "".
                DateTime birth;
                if (DateTime.TryParse(r["出生日期"].ToString(), out birth))
                {
                    int age = DateTime.Today.Year - birth.Year;
                    // One year is taken off when this year's birthday is still ahead. For example,
                    // born in June and printed in March 24 years later gives 24 − 1 = 23, shown as
                    // "23岁".
                    if (birth.Date > DateTime.Today.AddYears(-age)) age--;
                    r["年龄"] = age + "岁";
                }
            }
            return dt;
        }

        /// <summary>Requests to print, one row each; cond: " and a.ExamNo in (...) and a.hospitalid='...'".</summary>
        public static DataTable GetExamApplyNoteXmlPrint(string cond)
        {
            // One row per request, with no item columns.
            return PrintRows("", "", cond);
        }

        /// <summary>A request to print, one row per exam item; cond: " and a.ExamNo='...' and a.hospitalid='...'".</summary>
        public static DataTable GetExamApplyNoteXmlPrint2(string cond)
        {
            // The join repeats the request on every exam item and adds the item's number, name,
            // fee and cost.
            return PrintRows(", i.ExamItemNo 序号, i.ExamItem 检查名称, i.Fee 项目应收费用, i.Cost 项目实收费用",
                " inner join Exam_Item i on i.ExamNo = a.ExamNo and i.HospitalID = a.HospitalID", cond);
        }

        #endregion

        #region 字典

        /// <summary>How an exam class is billed ("0" by items, "1" by the class); "nnn" when the class has no setting.</summary>
        public static string GetItemBillFlag(string ExamClass, string HospitalID)
        {
            // Only exam classes (ExamLisFlag '0') are looked up.
            object v = CBase.GetScalar("select BillFlag from G_B_ExamLis_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
            // A missing or blank setting returns "nnn", which callers can tell apart from "0" and
            // "1".
            return v == null || v.ToString().Trim() == "" ? "nnn" : v.ToString().Trim();
        }

        /// <summary>The departments that perform exams (DeptID, DeptName).</summary>
        public static DataTable GetPerformDept(string HospitalID)
        {
            // ClinicFlag 4 marks the perform departments.
            return CBase.myDataTable("select DeptID, DeptName from G_B_Dept where ClinicFlag = 4 and HospitalID = @p0 order by DeptID", HospitalID);
        }

        /// <summary>The campuses that take requests (flag "ExamFlag": those that do exams), the given one first.</summary>
        public static DataTable Get_SupplyHospital(string HospitalID, string flag)
        {
            // With flag "ExamFlag" only campuses with ExamFlag 1 are listed. The given campus
            // sorts first, then the rest by ID.
            return CBase.myDataTable("select HospitalID, HospitalName from G_B_hospital" + (flag == "ExamFlag" ? " where ExamFlag = 1" : "")
                + " order by case when HospitalID = @p0 then 0 else 1 end, HospitalID", HospitalID);
        }

        public static DataTable Get_Hospital()
        {
            return CBase.myDataTable("select HospitalID, HospitalName from G_B_hospital order by HospitalID");
        }

        public static DataTable GetClinicDept(string HospitalID)
        {
            // ClinicFlag 1 or 2 selects the clinic departments.
            return CBase.myDataTable("select DeptID, DeptName from G_B_Dept where ClinicFlag in (1, 2) and HospitalID = @p0 order by DeptID", HospitalID);
        }

        public static DataTable Get_GBExamLisClass(ArrayList where)
        {
            // Returns the class settings, including the comma-separated DeptCode, in display
            // order.
            return CBase.myDataTable("select ExamClass, ExamLisFlag, SerialNo, DeptCode, BillFlag from G_B_ExamLis_Class" + CBase.Where(where) + " order by SerialNo, ExamClass");
        }

        public static DataTable Get_GBExam_SubClass(ArrayList where)
        {
            // distinct, because the same subclass may appear under several rows that match the
            // predicates.
            return CBase.myDataTable("select distinct ExamSubClass from G_B_Exam_SubClass" + CBase.Where(where) + " order by ExamSubClass");
        }

        public static DataTable Get_GBExamLisInstrument(ArrayList where)
        {
            // distinct instrument names for a pick list.
            return CBase.myDataTable("select distinct InstrumentName from G_B_ExamLis_Instrument" + CBase.Where(where) + " order by InstrumentName");
        }

        /// <summary>The valid price items (alias a) of clinic items (alias b) with their amounts, unit prices and invoice classes.</summary>
        public static DataTable GetPriceInfo(ArrayList where)
        {
            // Cost is price × amount per clinic-item link: price 20 with amount 3 gives 60. Price
            // rows are joined on class, code, spec, unit and hospital.
            return CBase.myDataTable("select b.ClinicCode, (select ClinicName from Clinic_Item c where c.ClinicCode = b.ClinicCode and c.ClinicClass = b.ClinicClass"
                + " and c.HospitalID = b.HospitalID) ClinicName, a.PriceClass, (select ClassName from G_B_Price_Class c where c.ClassCode = a.PriceClass and c.HospitalID = a.HospitalID) PriceClassName,"
                + " a.PriceCode, a.PriceName, a.PriceSpec, a.Unit, a.Price, b.Amount, a.Price * b.Amount Cost, a.OutpInvoiceClass"
                + " from G_B_Price a inner join Clinic_Item_VS_Price b on b.PriceClass = a.PriceClass and b.PriceCode = a.PriceCode and b.PriceSpec = a.PriceSpec"
                + " and b.Unit = a.Unit and b.HospitalID = a.HospitalID" + CBase.Where(where) + " order by a.PriceClass, a.PriceCode");
        }

        /// <summary>The query of the departments matching the predicates (DeptID, DeptName).</summary>
        public static string GetPerformDeptsSQL(ArrayList where)
        {
            // Returns only the SQL text, for callers that run it themselves.
            return "select DeptID, DeptName from G_B_Dept" + CBase.Where(where) + " order by DeptID";
        }

        /// <summary>The rows as a JSON array of objects, column name to text.</summary>
        public static string DataTable2Json(DataTable dt)
        {
            // An empty table gives "[]". A comma is written before every row except the first,
            // which is detected by the builder holding only "[".
            var s = new StringBuilder("[");
            foreach (DataRow r in dt.Rows)
            {
                if (s.Length > 1) s.Append(',');
                s.Append('{');
                for (int i = 0; i < dt.Columns.Count; i++)
                    s.Append(i > 0 ? "," : "").Append('"').Append(Js(dt.Columns[i].ColumnName)).Append("\":\"").Append(Js(r[i].ToString())).Append('"');
                s.Append('}');
            }
            return s.Append(']').ToString();
        }

        /// <summary>
        /// Escapes quotes, backslashes and control characters so that the names and values stay
        /// valid JSON string content.
        /// </summary>
        static string Js(string s) => System.Web.HttpUtility.JavaScriptStringEncode(s);

        /// <summary>The account's worker (WorkerID, Name, DeptID).</summary>
        public static DataTable GetAccountInfo(string AccountID, string HospitalID)
        {
            // The inner join returns no row when the account's worker is not in G_B_Worker at that
            // hospital.
            return CBase.myDataTable("select a.AccountID, a.WorkerID, w.Name, a.DeptID from G_B_Account a inner join G_B_Worker w on w.WorkerID = a.WorkerID"
                + " and w.HospitalID = a.HospitalID where a.AccountID = @p0 and a.HospitalID = @p1", AccountID, HospitalID);
        }

        #endregion

        #region 检查申请模板、三方接口、费用确认（检查报告、模板与对照的页面用）

        /// <summary>The exam request of a clinical pathway item: PerformDept, ExamClass, ExamSubClass.</summary>
        public static DataTable Get_CP_ExamByItemID(string ItemID, string HospitalID)
        {
            // Returns the request part of the pathway item's CP_Exam rows.
            return CBase.myDataTable("select PerformDept, ExamClass, ExamSubClass from CP_Exam where ItemID = @p0 and HospitalID = @p1", ItemID, HospitalID);
        }
        /// <summary>The exam items of a clinical pathway item: ExamPriceCode, ExamItem.</summary>
        public static DataTable Get_ExamItemByItemID(string ItemID, string HospitalID)
        {
            // Reads the same CP_Exam rows as Get_CP_ExamByItemID, returning the item columns.
            return CBase.myDataTable("select ExamPriceCode, ExamItem from CP_Exam where ItemID = @p0 and HospitalID = @p1", ItemID, HospitalID);
        }
        public static string GetHisAccount(string intAccount, string HospitalID) { throw new NotImplementedException(); }
        /// <summary>How many exam items the request has (the number of its last item).</summary>
        public static int GetExamItemCount(string ExamNo, string HospitalID)
        {
            // A plain count of the request's Exam_Item rows.
            return Convert.ToInt32(CBase.GetScalar("select count(*) from Exam_Item where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID));
        }
        /// <summary>The valid price items of the class whose code or name holds PriceCode (and of the spec and unit when given), as a
        /// JSON array: PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, Amount, Cost (price × amount) and Fee (the cost at the
        /// fee type's proportion).</summary>
        public static string GetPriceList(string FeeType, string PriceClass, string PriceCode, string PriceSpec, string PriceUnit, string Amount, string EntrFlag, string HospitalID)
        {
            // A blank or zero amount counts as 1. The ratio stays 1 unless the fee type sets one.
            decimal amount = Num(Amount) == 0 ? 1 : Num(Amount), ratio = 1;
            var ft = CBase.myDataTable("select PriceNumerator, PriceDenominator from G_B_Fee_Type where FeeType = @p0 and HospitalID = @p1", FeeType, HospitalID);
            // An unknown fee type or a zero denominator keeps the ratio at 1. Numerator 80 over
            // denominator 100 gives 0.8, so price 50 with amount 2 gives Cost 100 and Fee 80.
            if (ft.Rows.Count > 0 && Convert.ToDecimal(ft.Rows[0]["PriceDenominator"]) != 0)
                ratio = Convert.ToDecimal(ft.Rows[0]["PriceNumerator"]) / Convert.ToDecimal(ft.Rows[0]["PriceDenominator"]);
            // PriceCode is matched as a substring of either the code or the name. A blank spec or
            // unit matches any, and only prices whose start/stop window includes now are returned.
            var dt = CBase.myDataTable("select PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, @p5 Amount, Price * @p5 Cost, Price * @p5 * @p6 Fee from G_B_Price"
                + " where PriceClass = @p0 and HospitalID = @p1 and (PriceCode like @p2 or PriceName like @p2) and (@p3 = '' or PriceSpec = @p3) and (@p4 = '' or Unit = @p4)"
                + " and StartDate <= getdate() and (StopDate is null or StopDate > getdate()) order by PriceCode",
                PriceClass, HospitalID, "%" + PriceCode + "%", PriceSpec ?? "", PriceUnit ?? "", amount, ratio);
            // The JSON array has one object per price row; an empty result gives "[]".
            return DataTable2Json(dt);
        }
        /// <summary>Adds fee items to a request (not cancelled) under its last exam item: DetailInfo ",itemNo,seq,PriceClass,PriceCode,
        /// PriceName,PriceSpec,Unit,Amount,Price,Cost,Fee,PerformDept|" per item; MasterInfo "ExamNo,PatientID,FeeType,EntrFlag,AdmissionID,
        /// VisitNo,HospitalID,OperatorID,YES|NO,OrderNo,OrderSubNo@". The request's and the item's cost and fee grow by them; a billed
        /// request bills them too, charged to the prepay with YES.</summary>
        public static bool SaveExamAddFee(string FeeType, string EntrFlag, string ExamNo, bool BillFlag, string ReqDeptID, string ReqDoctor, string MasterInfo, string DetailInfo, float Fee, float Cost, string HospitalID)
        {
            // Details with a blank price code (field 3) are dropped. After the leading comma is
            // removed, fields are 0 item no, 1 seq (not used), 2 class, 3 code, 4 name, 5 spec, 6
            // unit, 7 amount, 8 price, 9 cost, 10 fee, 11 dept.
            var details = Records(DetailInfo).Where(d => F(d, 3) != "").ToList();
            // The trailing '@' is removed. Field 7 is the operator and field 8 "YES" charges the
            // prepay.
            var m = (MasterInfo ?? "").TrimEnd('@').Split(',');
            if (details.Count == 0) return false;
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Patient, admission, visit and recipe come from the stored request, not from the
                // master text. A cancelled request (9) or a missing one is refused.
                var apply = db.Query("select PatientID, AdmissionID, VisitNo, RecipeNo from Exam_Apply where ExamNo = @p0 and HospitalID = @p1 and ResultFlag <> 9", ExamNo, HospitalID);
                if (apply.Rows.Count == 0) return false;
                var a = apply.Rows[0];
                decimal cost = 0, fee = 0;
                foreach (var d in details)
                {
                    int itemNo = (int)Num(F(d, 0));
                    // The fee number continues after the item's highest one: existing 1–3 gives 4.
                    // The insert comes before the next detail's query, so two details under one
                    // item get 4 and 5.
                    int feeNo = Convert.ToInt32(db.Scalar("select isnull(max(FeeItemNo), 0) from Exam_Bill_Item where ExamNo = @p0 and ExamItemNo = @p1 and HospitalID = @p2",
                        ExamNo, itemNo, HospitalID)) + 1;
                    db.Execute("insert into Exam_Bill_Item (ExamNo, ExamItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Amount, Price, Cost, Fee, PerformDept, HospitalID)"
                        + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)", ExamNo, itemNo, feeNo, F(d, 2), F(d, 3), F(d, 4), F(d, 5), F(d, 6),
                        Num(F(d, 7)), Num(F(d, 8)), Num(F(d, 9)), Num(F(d, 10)), F(d, 11), HospitalID);
                    // The exam item's cost and fee grow by this detail's cost and fee (fields 9
                    // and 10).
                    db.Execute("update Exam_Item set Cost = Cost + @p2, Fee = Fee + @p3 where ExamNo = @p0 and HospitalID = @p1 and ExamItemNo = @p4", ExamNo, HospitalID,
                        Num(F(d, 9)), Num(F(d, 10)), itemNo);
                    // A pre-bill row is written only for a billed outpatient request, marked
                    // charged (1) when the master says YES.
                    if (BillFlag && a["AdmissionID"].ToString() == "0")
                        db.Execute("insert into Outp_PreBill (VisitNo, RecipeNo, ExamNo, PatientID, OrderDept, OrderDoctor, ItemSortNo, FeeItemNo, PriceClass, PriceCode, PriceName,"
                            + " PriceSpec, Unit, Cost, Fee, PerformDept, ChargeFlag, Operator, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12,"
                            + " @p13, @p14, @p15, @p16, @p17, @p18)", a["VisitNo"].ToString(), (int)Num(a["RecipeNo"].ToString()), ExamNo, a["PatientID"].ToString(), ReqDeptID,
                            ReqDoctor, itemNo, feeNo, F(d, 2), F(d, 3), F(d, 4), F(d, 5), F(d, 6), Num(F(d, 9)), Num(F(d, 10)), F(d, 11), F(m, 8) == "YES" ? 1 : 0, F(m, 7), HospitalID);
                    cost += Num(F(d, 9)); fee += Num(F(d, 10));
                }
                // The request's totals grow by the sums over all the details added in this call.
                db.Execute("update Exam_Apply set Cost = Cost + @p2, Fee = Fee + @p3 where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID, cost, fee);
                // Debits the prepay row of the request's own admission by the total cost, for
                // inpatients as well as outpatients.
                if (BillFlag && F(m, 8) == "YES")
                    db.Execute("update Pat_Prepay set Balance = Balance - @p0 where PatientID = @p1 and AdmissionID = @p2 and HospitalID = @p3", cost, a["PatientID"].ToString(),
                        a["AdmissionID"].ToString(), HospitalID);
                db.Commit();
            }
            return true;
        }
        /// <summary>Saves a request template (Flag "1" a new one, refused when the name is taken in the class; else replaces it):
        /// Templet_Apply "ExamSubClass,ExamPosition,PerformDept,ReqMemo,ExamDevice", the items and fee items in the layouts of
        /// the request's ("no,code,name,cost,fee|" and "no,feeNo,class,code,name,spec,unit,cost,fee,deptID,deptName,amount|").</summary>
        public static bool ExamTemplet_Add(string Flag, string TempletName, string ExamClass, string HospitalID, string Templet_Apply, string Templet_Item,
            string Templet_Bill_Item, string DeptID, string DoctorID)
        {
            var items = Records(Templet_Item);
            // A template needs a name and at least one item.
            if (string.IsNullOrEmpty(TempletName) || items.Count == 0) return false;
            // Templet_Apply fields: 0 subclass ('$' stands for ','), 1 position, 2 perform
            // department, 3 memo, 4 device.
            var a = (Templet_Apply ?? "").Split(',');
            using (var db = new CBase())
            {
                db.BeginTransaction();
                bool exists = Convert.ToInt32(db.Scalar("select count(*) from Exam_Templet_Apply where TempletName = @p0 and ExamClass = @p1 and HospitalID = @p2",
                    TempletName, ExamClass, HospitalID)) > 0;
                // Only Flag "1" checks the name. Any other flag deletes the existing rows and
                // writes them again, and it creates the template when the name is new.
                if (exists && Flag == "1") return false;
                foreach (var t in new[] { "Exam_Templet_Apply", "Exam_Templet_Item", "Exam_Templet_Bill_Item" })
                    db.Execute("delete from " + t + " where TempletName = @p0 and ExamClass = @p1 and HospitalID = @p2", TempletName, ExamClass, HospitalID);
                db.Execute("insert into Exam_Templet_Apply (TempletName, ExamClass, ExamSubClass, ExamPosition, PerformDept, ReqMemo, ExamDevice, DeptID, DoctorID, HospitalID)"
                    + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", TempletName, ExamClass, F(a, 0).Replace('$', ','), F(a, 1), F(a, 2), F(a, 3), F(a, 4),
                    DeptID, DoctorID, HospitalID);
                foreach (var it in items)
                    db.Execute("insert into Exam_Templet_Item (TempletName, ExamClass, ExamItemNo, ExamPriceCode, ExamItem, Cost, Fee, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        TempletName, ExamClass, (int)Num(F(it, 0)), F(it, 1), F(it, 2), Num(F(it, 3)), Num(F(it, 4)), HospitalID);
                // Fee numbering and blank-amount handling follow Exam_Insert. No unit price is
                // stored for templates.
                int feeNo = 0;
                foreach (var b in Records(Templet_Bill_Item))
                    db.Execute("insert into Exam_Templet_Bill_Item (TempletName, ExamClass, ExamItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Cost, Fee,"
                        + " PerformDept, Amount, HospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)", TempletName, ExamClass,
                        (int)Num(F(b, 0)), F(b, 1) == "" ? ++feeNo : (int)Num(F(b, 1)), F(b, 2), F(b, 3), F(b, 4), F(b, 5), F(b, 6), Num(F(b, 7)), Num(F(b, 8)), F(b, 9),
                        F(b, 11) == "" ? 1 : Num(F(b, 11)), HospitalID);
                db.Commit();
            }
            return true;
        }
        /// <summary>Deletes the request template of that name in the exam class, with its items and fee items.</summary>
        public static bool DeleteTem(string TempletName, string ExamItem, string HospitalID)
        {
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // False when no template header matched. The ExamItem argument is used as the exam
                // class.
                if (db.Execute("delete from Exam_Templet_Apply where TempletName = @p0 and ExamClass = @p1 and HospitalID = @p2", TempletName, ExamItem, HospitalID) == 0) return false;
                foreach (var t in new[] { "Exam_Templet_Item", "Exam_Templet_Bill_Item" })
                    db.Execute("delete from " + t + " where TempletName = @p0 and ExamClass = @p1 and HospitalID = @p2", TempletName, ExamItem, HospitalID);
                db.Commit();
            }
            return true;
        }
        /// <summary>Request templates (alias a) with their perform department's name and their cost.</summary>
        public static DataTable Get_ExamTempletApply(ArrayList where)
        {
            // Cost is the sum of the template's fee item costs, 0 when it has none.
            return CBase.myDataTable("select a.TempletName, a.ExamClass, a.ExamSubClass, a.ExamPosition, a.PerformDept, " + DeptName("a.PerformDept") + " PerformDeptName,"
                + " a.ReqMemo, a.ExamDevice, isnull((select sum(b.Cost) from Exam_Templet_Bill_Item b where b.TempletName = a.TempletName and b.ExamClass = a.ExamClass"
                + " and b.HospitalID = a.HospitalID), 0) Cost from Exam_Templet_Apply a" + CBase.Where(where) + " order by a.ExamClass, a.TempletName");
        }
        public static DataTable Get_Templet_Item(string TempletName, string ExamClass, string HospitalID)
        {
            // The template's exam items in item-number order.
            return CBase.myDataTable("select ExamItemNo, ExamPriceCode, ExamItem, Cost, Fee from Exam_Templet_Item where TempletName = @p0 and ExamClass = @p1 and HospitalID = @p2"
                + " order by ExamItemNo", TempletName, ExamClass, HospitalID);
        }
        public static DataTable Get_Templet_Bill_Item(string TempletName, string ExamClass, string HospitalID)
        {
            // The predicates carry @p0–@p2, which bind to the three arguments in order.
            var where = new ArrayList { "a.TempletName = @p0", "a.ExamClass = @p1", "a.HospitalID = @p2" };
            return CBase.myDataTable(TempletBillSql + CBase.Where(where) + " order by a.ExamItemNo, a.FeeItemNo", TempletName, ExamClass, HospitalID);
        }

        /// <summary>
        /// Shared by both Get_Templet_Bill_Item overloads, which add the predicates and ordering.
        /// </summary>
        const string TempletBillSql = "select a.ExamItemNo, a.FeeItemNo, a.PriceClass, a.PriceCode, a.PriceName, a.PriceSpec, a.Unit, a.Cost, a.Fee,"
            + " a.PerformDept, (select DeptName from G_B_Dept where DeptID = a.PerformDept and HospitalID = a.HospitalID) PerformDeptName, a.Amount from Exam_Templet_Bill_Item a";
        /// <summary>The fee items of a request template (alias a; TempletName and ExamClass may be named without it).</summary>
        public static DataTable Get_Templet_Bill_Item(ArrayList where)
        {
            // The caller's predicates go in unchanged, with no arguments bound.
            return CBase.myDataTable(TempletBillSql + CBase.Where(where) + " order by a.ExamItemNo, a.FeeItemNo");
        }
        /// <summary>The template's cost (SumCost, Fee): the sum of its fee items, of one item when ExamItemNo is given.</summary>
        public static DataTable Get_SumCost(string TempletName, string ExamClass, string HospitalID, string ExamItemNo)
        {
            // When ExamItemNo is blank, @p3 is still passed (as 0) but the SQL does not use it, so
            // all items are summed.
            return CBase.myDataTable("select isnull(sum(Cost), 0) SumCost, isnull(sum(Fee), 0) Fee from Exam_Templet_Bill_Item where TempletName = @p0 and ExamClass = @p1"
                + " and HospitalID = @p2" + (string.IsNullOrEmpty(ExamItemNo) ? "" : " and ExamItemNo = @p3"), TempletName, ExamClass, HospitalID, (int)Num(ExamItemNo));
        }
        /// <summary>The request templates of an exam class, for the request screen's template tree.</summary>
        public static DataTable GetExamItemJsonByExamClass(string ExamClass, string HospitalID)
        {
            // Returns every template of the class, sorted by name for the tree.
            return CBase.myDataTable("select TempletName, ExamSubClass, ExamPosition, PerformDept, ReqMemo, ExamDevice from Exam_Templet_Apply where ExamClass = @p0"
                + " and HospitalID = @p1 order by TempletName", ExamClass, HospitalID);
        }

        #endregion

        #region 费用确认（执行科室确认住院计费）

        /// <summary>Patients (alias b) with bill items (alias a) matching the predicates, one row per admission: PatientID,
        /// AdmissionID, 姓名, 床号, 项目数, 费用, 未确认.</summary>
        public static DataTable GetExamLisBillInfo(ArrayList where)
        {
            // One row per admission. 项目数 counts the bill rows, 费用 sums their cost, and 未确认 counts
            // the rows whose AffirmFlag is not 1. The bed is the highest RoomBedNo recorded for
            // that admission.
            return CBase.myDataTable("select a.PatientID, a.AdmissionID, b.Name 姓名, (select max(i.RoomBedNo) from Pat_In_Hospital i where i.PatientID = a.PatientID"
                + " and i.AdmissionID = a.AdmissionID and i.HospitalID = a.HospitalID) 床号, count(*) 项目数, sum(a.Cost) 费用, sum(case when a.AffirmFlag = 1 then 0 else 1 end) 未确认"
                + " from Inp_Bill_Detail a inner join Pat_Master_Index b on b.PatientID = a.PatientID and b.HospitalID = a.HospitalID" + CBase.Where(where)
                + " group by a.PatientID, a.AdmissionID, b.Name, a.HospitalID order by a.PatientID");
        }

        /// <summary>The bill items (alias a) matching the predicates; column 8 is the state (已确认/未确认), column 15 the item's number.</summary>
        public static DataTable GetExamLisBillDetailInfo(ArrayList where)
        {
            // ItemNo is returned so the screen can pass it to UpdateBillAffirmFlag.
            return CBase.myDataTable("select convert(varchar(16), a.BillDate, 120) 计费日期, (select ClassName from G_B_Price_Class c where c.ClassCode = a.PriceClass"
                + " and c.HospitalID = a.HospitalID) 项目类别, a.PriceCode 项目代码, a.PriceName 项目名称, a.PriceSpec 规格, a.Unit 单位, a.Amount 数量,"
                + " case when a.AffirmFlag = 1 then '已确认' else '未确认' end 状态, a.Price 单价, a.Cost 费用, a.Fee 应收费用, " + DeptName("a.OrderDept") + " 开单科室, "
                + WorkerName("a.OrderDoctor") + " 开单医生, " + WorkerName("a.AffirmOperator") + " 确认人, a.ItemNo"
                + " from Inp_Bill_Detail a" + CBase.Where(where) + " order by a.ItemNo");
        }

        /// <summary>Confirms (Flag "1") or takes back the confirmation (Flag "0") of an admission's bill item.</summary>
        public static bool UpdateBillAffirmFlag(string PatientID, string AdmissionID, string ItemNo, string HospitalID, string Flag, string Operator)
        {
            // Flag "1" sets 1 and any other value sets 0. The operator and the current time are
            // recorded either way.
            return CBase.ExecuteSql("update Inp_Bill_Detail set AffirmFlag = @p4, AffirmOperator = @p5, AffirmDate = getdate()"
                + " where PatientID = @p0 and AdmissionID = @p1 and ItemNo = @p2 and HospitalID = @p3",
                PatientID, AdmissionID, (int)Num(ItemNo), HospitalID, Flag == "1" ? 1 : 0, Operator) > 0;
        }

        #endregion

        #region 取消确认（Exam_Disponse.ashx）

        /// <summary>Takes back a request's confirmation: status 申请 again, its order not executed, and when it was billed the
        /// bill taken back (what the prepay paid goes back to it). Only a confirmed request (4 to 8) can be taken back.</summary>
        public static bool Exam_ConfirmCancel(string ExamNo, string PatientID, string AdmissionID, string WorkerID, string HospitalID, string HospitalIDPacs,
            string ModalityBillFlag, bool BillFlag, string VisitNo, string RecipeNo)
        {
            using (var db = new CBase())
            {
                db.BeginTransaction();
                // Only a confirmed request (4–8) goes back to 1. A cancelled one (9) or an
                // unconfirmed one returns false, and the exam date and technicians are cleared.
                if (db.Execute("update Exam_Apply set ResultFlag = 1, ExamDate = null, Technician1 = null, Technician2 = null, Operator = @p2"
                    + " where ExamNo = @p0 and HospitalID = @p1 and ResultFlag >= 4 and ResultFlag <> 9", ExamNo, HospitalID, WorkerID) == 0) return false;
                var order = db.Query("select OrderNo from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                // Order status '2' undoes the '4' set by Exam_Save, so Delete_Exam no longer
                // refuses it for an executed order.
                db.Execute("update Inp_Orders set OrderStatus = '2' where PatientID = @p0 and AdmissionID = @p1 and OrderNo = @p2 and HospitalID = @p3",
                    PatientID, AdmissionID, (int)Num(order.Rows[0]["OrderNo"].ToString()), HospitalID);
                // Whether to take the bill back comes from the caller's BillFlag, not from the
                // stored request.
                if (BillFlag)
                {
                    db.Execute("update Exam_Apply set BillFlag = 0 where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
                    // Only rows still marked charged (1) are refunded, to the prepay row of the
                    // given admission.
                    object charged = db.Scalar("select sum(Cost) from Outp_PreBill where ExamNo = @p0 and HospitalID = @p1 and ChargeFlag = 1", ExamNo, HospitalID);
                    if (charged != null)
                    {
                        db.Execute("update Pat_Prepay set Balance = Balance + @p0 where PatientID = @p1 and AdmissionID = @p2 and HospitalID = @p3", Convert.ToDecimal(charged), PatientID, AdmissionID, HospitalID);
                        // ChargeFlag 0 returns the rows to uncharged, so a later Exam_Save with
                        // YES can charge them again.
                        db.Execute("update Outp_PreBill set ChargeFlag = 0 where ExamNo = @p0 and HospitalID = @p1 and ChargeFlag = 1", ExamNo, HospitalID);
                    }
                }
                db.Commit();
            }
            return true;
        }

        #endregion
    }
}
