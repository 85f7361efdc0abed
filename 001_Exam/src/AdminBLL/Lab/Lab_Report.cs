using System;
using System.Data;
using DAL;

namespace AdminBLL.Lab
{
    public class Lab_Report
    {
        public static string GetMaxRecipeNo(string VisitNo, string HospitalID) => global::BLL.Exam.Exam_Report.GetMaxRecipeNo(VisitNo, HospitalID);

        /// <summary>The outpatient invoice class of a price item (Rows[0][0]); no rows when the price list does not know it.</summary>
        public static DataTable GetoutpInvoiceClass(string HospitalID, string PriceClass, string PriceCode, string PriceSpec, string Unit)
        {
            return CBase.myDataTable("select OutpInvoiceClass from G_B_Price where PriceClass = @p0 and PriceCode = @p1 and PriceSpec = @p2 and Unit = @p3 and HospitalID = @p4"
                + " and OutpInvoiceClass is not null", PriceClass, PriceCode, PriceSpec, Unit, HospitalID);
        }

        /// <summary>Has the lab request been billed?</summary>
        public static bool CheckBillFlag(string LisNo, string HospitalID)
        {
            object v = CBase.GetScalar("select BillFlag from Lab_Apply where LisNo = @p0 and HospitalID = @p1", LisNo, HospitalID);
            return v != null && Convert.ToInt32(v) == 1;
        }
        /// <summary>Where lab requests and results go (one row, pvalue: "1" the LIS of the mapped hospital, "3" also the second-party system).</summary>
        public static DataTable GetApplySaveFlag(string HospitalID)
        {
            return CBase.myDataTable("select pvalue from G_B_Parameter where ParamKind = 'LAB' and ParamName = N'检验数据保存去向' and HospitalID = @p0", HospitalID);
        }

        /// <summary>The workers of a department (WorkerID, Name).</summary>
        public static DataTable Get_DeptDoctor(string DeptID, string HospitalID)
        {
            return CBase.myDataTable("select WorkerID, Name from G_B_Worker where DeptIDServe = @p0 and HospitalID = @p1 order by WorkerID", DeptID, HospitalID);
        }

        /// <summary>Was the outpatient recipe ("1", recipe number) charged to the patient's prepay?</summary>
        public static bool IsUsePrepay(string ReciptTypeNo, string PatientID, string ReciptDocNo, string HospitalID)
        {
            return ReciptTypeNo == "1" && Convert.ToInt32(CBase.GetScalar("select count(*) from Outp_PreBill where RecipeNo = @p0 and PatientID = @p1 and HospitalID = @p2"
                + " and ChargeFlag = 1", (int)global::BLL.Exam.Exam_base.Num(ReciptDocNo), PatientID, HospitalID)) > 0;
        }

        /// <summary>Does the outpatient recipe still wait at the cashier (a pre-bill not yet paid)?</summary>
        public static bool IsHaveTempRecord(string ReciptTypeNo, string ReciptDocNo, string HospitalID)
        {
            return ReciptTypeNo == "1" && Convert.ToInt32(CBase.GetScalar("select count(*) from Outp_PreBill where RecipeNo = @p0 and HospitalID = @p1 and ChargeFlag = 0",
                (int)global::BLL.Exam.Exam_base.Num(ReciptDocNo), HospitalID)) > 0;
        }
    }
}
