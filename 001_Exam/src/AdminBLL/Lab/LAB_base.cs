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

        public static string GetItemBillFlag(string Modality, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable Get_LisBillItem(ArrayList where) { throw new NotImplementedException(); }
        public static bool LAB_Save(string LisNo, string ExeTime, string FromWay, string PatientID, string AdmissionID, string OperName, string WorkerID, string HospitalID, string SendHospital, string TestInfo, string BillFlag, string DeptID, string PatientSource) { throw new NotImplementedException(); }
        public static bool Lab_ConfirmCancel(string LabNo, string PatientID, string AdmissionID, string WorkerID, string HospitalID, string HospitalIDList, string ModalityBillFlag, bool BillFlag, string VisitNo, string RecipeNo) { throw new NotImplementedException(); }
    }
}
