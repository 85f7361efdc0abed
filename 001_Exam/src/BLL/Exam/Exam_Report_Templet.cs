using System;
using System.Collections;
using System.Data;

namespace BLL.Exam
{
    /// <summary>Report text templates and the perform departments of the exam classes (the report template and perform
    /// department screens).</summary>
    public class Exam_Report_Templet
    {
        public static DataTable Get_G_B_ExamLis_Class(string DeptName, string HospitalID) { throw new NotImplementedException(); }
        public static DataTable Get_G_B_Exam_SubClass(string ExamClass, string HospitalID) { throw new NotImplementedException(); }
        public static bool Insert_Exam_Report_Templet(Hashtable ht) { throw new NotImplementedException(); }
        public static bool Update_Exam_Report_Templet(Hashtable ht, string[] where) { throw new NotImplementedException(); }
        public static DataTable Get_Exam_Report_Templet(string HospitalID) { throw new NotImplementedException(); }
        public static DataTable Get_Exam_Report_Templet(string HospitalID, string condition) { throw new NotImplementedException(); }
        public static DataTable Get_Exam_Report_Templet(string ExamClass, string ExamSubClass, string ReportSection, string TempletName, string HospitalID) { throw new NotImplementedException(); }
        public static bool Delete_Exam_Report_Templet(string[] where) { throw new NotImplementedException(); }
        public static bool Update_Exam_Lis_Class_DeptCode(string HospitalID, string ExamClass, string ExamLisFlag, string DeptCode) { throw new NotImplementedException(); }
        public static bool Delete_Exam_Lis_Class_DeptCode(string HospitalID, string ExamClass, string ExamLisFlag) { throw new NotImplementedException(); }
        public static DataTable Get_G_B_ExamLis_Class_Info(string HospitalID) { throw new NotImplementedException(); }
        public static DataTable GetDate_Clinic_PerformDept(ArrayList where) { throw new NotImplementedException(); }
        public static DataTable Get_G_B_Dept_Info(string HospitalID) { throw new NotImplementedException(); }
    }
}
