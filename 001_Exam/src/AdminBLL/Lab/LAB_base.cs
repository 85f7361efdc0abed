using System;
using System.Collections;
using System.Data;
using DAL;

namespace AdminBLL.Lab
{
    /// <summary>Lab requests and the lookups the exam request screens share with them: outpatients, fee types, orders.</summary>
    public class LAB_base
    {
        /// <summary>The patient of an outpatient visit: PatientID, PatientName, VisitNo, sex, FeeType, Birthday, DiagDesc.</summary>
        public static DataTable GetPatInfoByVisitNo(string VisitNo, string HospitalID)
        {
            return CBase.myDataTable("select p.PatientID, p.Name PatientName, v.VisitNo, p.Sex sex, p.FeeType, convert(varchar(10), p.Birthday, 120) Birthday, v.DiagDesc"
                + " from Outp_Visit v inner join Pat_Master_Index p on p.PatientID = v.PatientID and p.HospitalID = v.HospitalID where v.VisitNo = @p0 and v.HospitalID = @p1",
                VisitNo, HospitalID);
        }

        /// <summary>An outpatient for a new visit: PatientID, Name, VisitNo ("+", a new one is given at saving), sex, FeeType, Birthday.</summary>
        public static DataTable GetPatInfoByPatientID(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select PatientID, Name, '+' VisitNo, Sex sex, FeeType, convert(varchar(10), Birthday, 120) Birthday from Pat_Master_Index"
                + " where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        public static DataTable Get_FeeTypeProportion(string FeeType, string HospitalID)
        {
            return CBase.myDataTable("select FeeType, PriceNumerator, PriceDenominator from G_B_Fee_Type where FeeType = @p0 and HospitalID = @p1", FeeType, HospitalID);
        }

        /// <summary>"0" when the fee type must be covered by the prepay.</summary>
        public static string GetFeeTypeFeeFlag(string FeeType, string HospitalID)
        {
            object v = CBase.GetScalar("select FeeFlag from G_B_Fee_Type where FeeType = @p0 and HospitalID = @p1", FeeType, HospitalID);
            return v == null ? "" : v.ToString();
        }

        /// <summary>Doctor orders (alias a) with their OrderStatus ("4" executed).</summary>
        public static DataTable Get_Order_Doctor(ArrayList where)
        {
            return CBase.myDataTable("select a.PatientID, a.AdmissionID, a.OrderNo, a.OrderSubNo, a.OrderText, a.OrderStatus from Inp_Orders a" + CBase.Where(where));
        }

        /// <summary>Confirms a lab request (status 已确认); the record "master@items|" bills it when the master's bill flag is "1"
        /// (charged to the prepay with YES). False when it was confirmed before.</summary>
        public static bool LAB_Save(string LisNo, string ExeTime, string FromWay, string PatientID, string AdmissionID, string OperName, string WorkerID, string HospitalID, string SendHospital, string TestInfo, string BillFlag, string DeptID, string PatientSource)
        {
            if (string.IsNullOrEmpty(TestInfo) || TestInfo.IndexOf('@') < 0) return false;
            var m = TestInfo.Substring(0, TestInfo.IndexOf('@')).Split(',');
            using (var db = new CBase())
            {
                db.BeginTransaction();
                if (db.Execute("update Lab_Apply set ResultFlag = 4, ConfirmDate = @p2, Operator = @p3 where LisNo = @p0 and HospitalID = @p1 and ResultFlag < 4",
                    LisNo, HospitalID, global::BLL.Exam.Exam_base.Date(ExeTime), WorkerID) == 0) return false;
                var order = db.Query("select OrderNo from Lab_Apply where LisNo = @p0 and HospitalID = @p1", LisNo, HospitalID);
                db.Execute("update Inp_Orders set OrderStatus = '4' where PatientID = @p0 and AdmissionID = @p1 and OrderNo = @p2 and HospitalID = @p3",
                    PatientID, AdmissionID, (int)global::BLL.Exam.Exam_base.Num(order.Rows[0]["OrderNo"].ToString()), HospitalID);
                if (m.Length > 13 && m[1] == "1")
                {
                    db.Execute("update Lab_Apply set BillFlag = 1 where LisNo = @p0 and HospitalID = @p1", LisNo, HospitalID);
                    if (m[13] == "YES")
                    {
                        decimal total = 0;
                        foreach (var it in global::BLL.Exam.Exam_base.Records(TestInfo.Substring(TestInfo.IndexOf('@') + 1)))
                            total += global::BLL.Exam.Exam_base.Num(it.Length > 8 ? it[8] : "");
                        db.Execute("update Pat_Prepay set Balance = Balance - @p0 where PatientID = @p1 and AdmissionID = @p2 and HospitalID = @p3", total, PatientID, AdmissionID, HospitalID);
                    }
                }
                db.Commit();
            }
            return true;
        }

        #region 检验申请的取消确认（Exam_Disponse.ashx）

        /// <summary>How a lab class is billed ("0" by items, "1" by the class); "nnn" when the class has no setting.</summary>
        public static string GetItemBillFlag(string Modality, string HospitalID)
        {
            object v = CBase.GetScalar("select BillFlag from G_B_ExamLis_Class where ExamClass = @p0 and ExamLisFlag = '1' and HospitalID = @p1", Modality, HospitalID);
            return v == null || v.ToString().Trim() == "" ? "nnn" : v.ToString().Trim();
        }

        /// <summary>One row per fee item of the lab request (alias a), the request's details repeated on each.</summary>
        public static DataTable Get_LisBillItem(ArrayList where)
        {
            return CBase.myDataTable("select a.Name PatName, a.Sex, a.DateOfBirth, a.FeeType, a.PatientID, a.AdmissionID 住院ID, a.VisitNo 就诊号, a.BedNo 床号, a.Modality,"
                + " a.BillFlag, a.RecipeNo, a.AppDept 申请科室, " + global::BLL.Exam.Exam_base.DeptName("a.AppDept") + " 申请科室名称, a.Doctor 申请医生, "
                + global::BLL.Exam.Exam_base.WorkerName("a.Doctor") + " 申请医生姓名, convert(varchar(19), a.AppDate, 120) 申请日期, a.Fee, a.Cost, a.PatientSource,"
                + " a.OrderNo, a.OrderSubNo, a.OrderNo 医嘱号, a.OrderSubNo 医嘱子号, a.ResultFlag, " + global::BLL.Exam.Exam_base.StatusText + " 状态,"
                + " b.TestNo 检验目的序号, b.ItemNo 项目序号, b.FeeItemNo 费用项目序号, b.PriceClass 项目类别, (select ClassName from G_B_Price_Class c where c.ClassCode = b.PriceClass"
                + " and c.HospitalID = b.HospitalID) 项目类别名称, b.PriceCode 项目代码, b.PriceName 项目名称, b.PriceSpec 项目规格, b.Unit 单位, b.Cost 费用, b.Fee 应收费用,"
                + " b.PerformDept 执行科室, " + global::BLL.Exam.Exam_base.DeptName("b.PerformDept") + " 执行科室名称, b.Amount 数量"
                + " from Lab_Apply a inner join Lab_Bill_Item b on b.LisNo = a.LisNo and b.HospitalID = a.HospitalID" + CBase.Where(where) + " order by b.TestNo, b.ItemNo, b.FeeItemNo");
        }

        /// <summary>Takes back a lab request's confirmation: status 申请 again, its order not executed, its bill taken back.
        /// Only a confirmed request (4 to 8) can be taken back.</summary>
        public static bool Lab_ConfirmCancel(string LabNo, string PatientID, string AdmissionID, string WorkerID, string HospitalID, string HospitalIDList,
            string ModalityBillFlag, bool BillFlag, string VisitNo, string RecipeNo)
        {
            using (var db = new CBase())
            {
                db.BeginTransaction();
                if (db.Execute("update Lab_Apply set ResultFlag = 1, ConfirmDate = null, BillFlag = 0, Operator = @p2 where LisNo = @p0 and HospitalID = @p1"
                    + " and ResultFlag >= 4 and ResultFlag <> 9", LabNo, HospitalID, WorkerID) == 0) return false;
                var order = db.Query("select OrderNo from Lab_Apply where LisNo = @p0 and HospitalID = @p1", LabNo, HospitalID);
                db.Execute("update Inp_Orders set OrderStatus = '2' where PatientID = @p0 and AdmissionID = @p1 and OrderNo = @p2 and HospitalID = @p3",
                    PatientID, AdmissionID, (int)global::BLL.Exam.Exam_base.Num(order.Rows[0]["OrderNo"].ToString()), HospitalID);
                db.Commit();
            }
            return true;
        }

        #endregion
    }
}
