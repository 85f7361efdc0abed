using System;
using System.Collections;
using System.Data;
using DAL;

namespace BLL.Exam
{
    /// <summary>Lookups of the request and report screens: patients, numbers, fee types, PACS routing, and (for the report and
    /// mapping screens) reports and the mapping tables.</summary>
    public class Exam_Report
    {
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
            return CBase.myDataTable("select p.Name name, p.Sex sex, convert(varchar(10), p.Birthday, 120) birthday, p.FeeType feetype,"
                + " isnull((select max(i.DiagnsisDesc) from Pat_In_Hospital i where i.PatientID = p.PatientID and i.HospitalID = p.HospitalID and i.dischargeflag = 0), '') DiagnsisDesc"
                + " from Pat_Master_Index p where p.PatientID = @p0 and p.HospitalID = @p1", PatientID, HospitalID);
        }

        public static DataTable GetPatDetailInfo(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select PatientID, Name, Sex, convert(varchar(10), Birthday, 120) Birthday, FeeType, IDNo from Pat_Master_Index"
                + " where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        /// <summary>The details last entered for the patient in a request's patient dialog.</summary>
        public static DataTable GetExamLisPatInfo(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select * from ExamLis_Pat_Info where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        public static DataTable GetPatientBirthDate(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select convert(varchar(10), Birthday, 120) Birthday, IDNo from Pat_Master_Index where PatientID = @p0 and HospitalID = @p1", PatientID, HospitalID);
        }

        /// <summary>The patient's current admission: AdmissionID, RoomBedNo, Dept, DeptName, DiagnsisDesc.</summary>
        public static DataTable GetAdmissionInfoInfo(string PatientID, string HospitalID)
        {
            return CBase.myDataTable("select a.AdmissionID, a.RoomBedNo, a.Dept, " + Exam_base.DeptName("a.Dept") + " DeptName, a.DiagnsisDesc"
                + " from Pat_In_Hospital a where a.PatientID = @p0 and a.HospitalID = @p1 and a.dischargeflag = 0", PatientID, HospitalID);
        }

        /// <summary>Inpatients (alias a) matching the predicates, by bed.</summary>
        public static DataTable PatInHospital_GetInfo(ArrayList where)
        {
            return CBase.myDataTable("select a.RoomBedNo 床号, a.PatientID, a.AdmissionID, p.Name 姓名, p.Sex 性别, convert(varchar(10), p.Birthday, 120) 出生日期,"
                + " " + Exam_base.DeptName("a.Dept") + " 科室, a.DiagnsisDesc 诊断 from Pat_In_Hospital a inner join Pat_Master_Index p on p.PatientID = a.PatientID"
                + " and p.HospitalID = a.HospitalID" + CBase.Where(where) + " order by a.RoomBedNo");
        }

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
            object v = CBase.GetScalar("select max(cast(RecipeNo as int)) from Exam_Apply where VisitNo = @p0 and HospitalID = @p1 and AdmissionID = '0'", VisitNo, HospitalID);
            return ((v == null ? 0 : Convert.ToInt32(v)) + 1).ToString();
        }

        /// <summary>The admission's last order number ("0" without orders).</summary>
        public static string GetMaxOrderNo(string PatientID, string AdmissionID, string HospitalID, string kind)
        {
            object v = CBase.GetScalar("select max(OrderNo) from Inp_Orders where PatientID = @p0 and AdmissionID = @p1 and HospitalID = @p2", PatientID, AdmissionID, HospitalID);
            return v == null ? "0" : v.ToString();
        }

        public static string GetDeptNameNameByDeptID(string DeptID, string HospitalID)
        {
            object v = CBase.GetScalar("select DeptName from G_B_Dept where DeptID = @p0 and HospitalID = @p1", DeptID, HospitalID);
            return v == null ? "" : v.ToString();
        }

        public static string GetWorkNameByWorkID(string WorkerID, string HospitalID)
        {
            object v = CBase.GetScalar("select Name from G_B_Worker where WorkerID = @p0 and HospitalID = @p1", WorkerID, HospitalID);
            return v == null ? "" : v.ToString();
        }

        public static DataTable GetFeeTypeInfo(string FeeType, string HospitalID)
        {
            return CBase.myDataTable("select PriceNumerator, PriceDenominator from G_B_Fee_Type where FeeType = @p0 and HospitalID = @p1", FeeType, HospitalID);
        }

        public static DataTable GetFeeTypeInur(string HospitalID)
        {
            return CBase.myDataTable("select FeeType, PriceFlag from G_B_Fee_Type where HospitalID = @p0 order by FeeType", HospitalID);
        }

        public static DataTable GetGBPriceClass(ArrayList where)
        {
            return CBase.myDataTable("select ClassCode, ClassName from G_B_Price_Class" + CBase.Where(where) + " order by ClassCode");
        }

        public static DataSet GetPersonInfo(ArrayList where) => global::BLL.Admin.Person.GetPersonInfo(where);

        public static string GetPerformDeptsSQL(ArrayList where) => Exam_base.GetPerformDeptsSQL(where);

        public static string DataTable2Json(DataTable dt) => Exam_base.DataTable2Json(dt);

        /// <summary>Has the request been billed?</summary>
        public static bool CheckBillFlag(string ExamNo, string HospitalID)
        {
            object v = CBase.GetScalar("select BillFlag from Exam_Apply where ExamNo = @p0 and HospitalID = @p1", ExamNo, HospitalID);
            return v != null && Convert.ToInt32(v) == 1;
        }

        #endregion

        #region 发往PACS的设置

        public static DataTable GetSendHospital(string HospitalID)
        {
            return CBase.myDataTable("select HospitalIDPacs hospitalidpacs, HospitalIDList hospitalidlist from ExamLis_Interface_Hospital where HospitalID = @p0", HospitalID);
        }

        public static DataTable GetSendDept(string DeptID, string HospitalID)
        {
            return CBase.myDataTable("select DeptIDPacs, DeptIDList from ExamLis_Interface_Dept where DeptID = @p0 and HospitalID = @p1", DeptID, HospitalID);
        }

        public static DataTable GetSendDoc(string WorkerID, string HospitalID)
        {
            return CBase.myDataTable("select NamePacs, NameLis from ExamLis_Interface_Worker where WorkerID = @p0 and HospitalID = @p1", WorkerID, HospitalID);
        }

        public static DataTable GetInterfaceExamClass(string ExamClass, string HospitalID)
        {
            return CBase.myDataTable("select Modality from ExamLis_Interface_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
        }

        public static DataTable GetApplySaveFlag(string ExamClass, string ExamSubClass, string HospitalID)
        {
            return CBase.myDataTable("select ApplySaveFlag from G_B_ExamLis_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
        }

        public static DataTable GetReportSaveFlag(string ExamClass, string ExamSubClass, string HospitalID)
        {
            return CBase.myDataTable("select ReportSaveFlag from G_B_ExamLis_Class where ExamClass = @p0 and ExamLisFlag = '0' and HospitalID = @p1", ExamClass, HospitalID);
        }

        #endregion

        #region 检查报告与对照（检查报告、对照的页面用）

        public static DataTable GetExamApplyInfo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetAffirmExamApplyInfo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetExamItemIndo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetExamReportInfo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetBillItemInfo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetExamApplyList(string where) { throw new NotImplementedException(); }
        public static DataTable GetExamReportList(string where) { throw new NotImplementedException(); }
        public static DataTable GetReportStatus(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetReportInfo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static string GetExamApplyReciptNo(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static bool Affirm(string ExamNo, string HospitalID) { throw new NotImplementedException(); }
        public static bool ApplySave(string AllData) { throw new NotImplementedException(); }
        public static bool NotApplySave(string AllData) { throw new NotImplementedException(); }
        public static bool DeleteReport(string ExamNo, string PatientID, string AdmissionID, string BillFlag, string ApplySaveFlag, string ReportSaveFlag, string HospitalID, string SendHospital, string WorkerID) { throw new NotImplementedException(); }
        public static bool BilingualDept(string HospitalID) { throw new NotImplementedException(); }
        public static bool BilingualExamItem(string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static bool BilingualExamLisClass(string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static bool BilingualHospital(string HospitalID) { throw new NotImplementedException(); }
        public static bool BilingualSpecimenPlace(string HospitalID) { throw new NotImplementedException(); }
        public static bool BilingualWorker(string HospitalID) { throw new NotImplementedException(); }
        public static bool DelBilingualDept(string DeptID, string HospitalID) { throw new NotImplementedException(); }
        public static bool DelBilingualExamItem(string ClinicCode, string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static bool DelBilingualExamLisClass(string ExamClass, string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static bool DelBilingualHospital(string HospitalID) { throw new NotImplementedException(); }
        public static bool DelBilingualSpecimenPlace(string PlaceName, string PlaceNameLis, string HospitalID) { throw new NotImplementedException(); }
        public static bool DelBilingualWorker(string WorkerID, string HospitalID) { throw new NotImplementedException(); }
        public static int IsExistBilingualDept(string DeptID, string HospitalID) { throw new NotImplementedException(); }
        public static int IsExistBilingualExamItem(string ClinicCode, string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static int IsExistBilingualExamLisClass(string ExamClass, string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static int IsExistBilingualHospital(string HospitalID) { throw new NotImplementedException(); }
        public static int IsExistBilingualSpecimenPlace(string PlaceName, string PlaceNameLis, string HospitalID) { throw new NotImplementedException(); }
        public static bool IsExistBilingualWorker_New(string WorkerID, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable IsExit_ExamItem(string ClinicClass, string HospitalID) { throw new NotImplementedException(); }
        public static bool SaveBilingualDept(string DeptID, string DeptIDPacs, string DeptIDList, string Flag, string HospitalID) { throw new NotImplementedException(); }
        public static bool SaveBilingualExamItem(string ClinicCode, string ClinicName, string ExamLisFlag, string ItemIDLis, string ItemNameLis, string HospitalID, string Flag) { throw new NotImplementedException(); }
        public static bool SaveBilingualExamLisClassList(string ExamClass, string ExamLisFlag, string Modality, string Flag, string HospitalID) { throw new NotImplementedException(); }
        public static bool SaveBilingualHospitalID(string HospitalID, string HospitalName, string HospitalIDPacs, string HospitalIDList, string Flag) { throw new NotImplementedException(); }
        public static bool SaveBilingualSpecimenPlace(string PlaceID, string PlaceName, string OldPlaceNameLis, string PlaceNameLis, string Flag, string HospitalID) { throw new NotImplementedException(); }
        public static bool SaveBilingualWorker(string WorkerID, string WorkerName, string NamePacs, string NameLis, string Flag, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetInterfaceDeptList(string where) { throw new NotImplementedException(); }
        public static DataTable GetInterfaceExamItemList(string where) { throw new NotImplementedException(); }
        public static DataTable GetInterfaceExamLisClassList(string where) { throw new NotImplementedException(); }
        public static DataTable GetInterfaceHospitalList(string where) { throw new NotImplementedException(); }
        public static DataTable GetInterfaceWorkerList(string where) { throw new NotImplementedException(); }
        public static DataTable GetSpecimenPlaceTable(string where) { throw new NotImplementedException(); }
        public static DataTable GetPlaceName(string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetPlaceNameTable(string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetHospitalList(string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetExamLisClass(string ExamLisFlag, string HospitalID) { throw new NotImplementedException(); }
        public static string GetExamLisFlag(string ExamClass, string HospitalID) { throw new NotImplementedException(); }

        #endregion
    }
}
