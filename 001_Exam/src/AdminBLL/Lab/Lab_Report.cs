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

        public static bool CheckBillFlag(string LisNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetApplySaveFlag(string HospitalID) { throw new NotImplementedException(); }
        public static DataTable Get_DeptDoctor(string DeptID, string HospitalID) { throw new NotImplementedException(); }
        public static bool IsUsePrepay(string ReciptTypeNo, string PatientID, string ReciptDocNo, string HospitalID) { throw new NotImplementedException(); }
        public static bool IsHaveTempRecord(string ReciptTypeNo, string ReciptDocNo, string HospitalID) { throw new NotImplementedException(); }
    }
}
