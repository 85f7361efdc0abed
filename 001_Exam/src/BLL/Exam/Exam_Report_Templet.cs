using System;
using System.Collections;
using System.Data;
using System.Linq;
using DAL;

namespace BLL.Exam
{
    /// <summary>Report text templates and the perform departments of the exam classes (the report template and perform
    /// department screens).</summary>
    public class Exam_Report_Templet
    {
        /// <summary>The exam classes (ExamClass) that the department of that name performs.</summary>
        public static DataTable Get_G_B_ExamLis_Class(string DeptName, string HospitalID)
        {
            object dept = CBase.GetScalar("select DeptID from G_B_Dept where DeptName = @p0 and HospitalID = @p1", DeptName, HospitalID);
            var dt = CBase.myDataTable("select ExamClass, DeptCode from G_B_ExamLis_Class where ExamLisFlag = '0' and HospitalID = @p0 order by SerialNo, ExamClass", HospitalID);
            foreach (DataRow r in dt.Select())
                if (dept == null || Array.IndexOf(r["DeptCode"].ToString().Split(','), dept.ToString()) < 0) r.Delete();
            dt.AcceptChanges();
            return dt;
        }

        public static DataTable Get_G_B_Exam_SubClass(string ExamClass, string HospitalID)
        {
            return CBase.myDataTable("select ExamSubClass from G_B_Exam_SubClass where ExamClass = @p0 and HospitalID = @p1 order by ExamSubClass", ExamClass, HospitalID);
        }

        static readonly string[] Columns = { "examClass", "examSubClass", "reportSection", "templetName", "templetDescription", "templetCode", "phoneticCode", "wangCode" };

        /// <summary>Adds a report text template (the Hashtable holds its columns and hospitalID); false when one with the same
        /// class, subclass, section and name exists.</summary>
        public static bool Insert_Exam_Report_Templet(Hashtable ht)
        {
            if (Convert.ToInt32(CBase.GetScalar("select count(*) from Exam_Report_Templet where examClass = @p0 and examSubClass = @p1 and reportSection = @p2"
                + " and templetName = @p3 and hospitalID = @p4", ht["examClass"], ht["examSubClass"], ht["reportSection"], ht["templetName"], ht["hospitalID"])) > 0) return false;
            return CBase.ExecuteSql("insert into Exam_Report_Templet (" + string.Join(", ", Columns) + ", hospitalID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                Columns.Select(c => ht[c]).Concat(new[] { ht["hospitalID"] }).ToArray()) > 0;
        }

        /// <summary>Changes the template that the predicates ("column='value'") name to the Hashtable's columns.</summary>
        public static bool Update_Exam_Report_Templet(Hashtable ht, string[] where)
        {
            return CBase.ExecuteSql("update Exam_Report_Templet set " + string.Join(", ", Columns.Select((c, i) => c + " = @p" + i)) + " where " + string.Join(" and ", where),
                Columns.Select(c => ht[c]).ToArray()) > 0;
        }

        const string List = "select examClass 检查类别, examSubClass 子类别, reportSection 段落, templetName 模板名称, templetDescription 模板内容, templetCode 模板编码,"
            + " phoneticCode 拼音码, wangCode 五笔码 from Exam_Report_Templet where hospitalID = @p0";

        public static DataTable Get_Exam_Report_Templet(string HospitalID)
        {
            return CBase.myDataTable(List + " order by examClass, examSubClass, reportSection, templetName", HospitalID);
        }

        /// <summary>The hospital's templates that the screen's condition (" and ...", its values as @p1, @p2, ...) picks.</summary>
        public static DataTable Get_Exam_Report_Templet(string HospitalID, string condition, params object[] args)
        {
            return CBase.myDataTable(List + " " + condition + " order by examClass, examSubClass, reportSection, templetName", new object[] { HospitalID }.Concat(args).ToArray());
        }

        public static DataTable Get_Exam_Report_Templet(string ExamClass, string ExamSubClass, string ReportSection, string TempletName, string HospitalID)
        {
            return CBase.myDataTable("select " + string.Join(", ", Columns) + " from Exam_Report_Templet where examClass = @p0 and examSubClass = @p1 and reportSection = @p2"
                + " and templetName = @p3 and hospitalID = @p4", ExamClass, ExamSubClass, ReportSection, TempletName, HospitalID);
        }

        public static bool Delete_Exam_Report_Templet(string[] where)
        {
            return CBase.ExecuteSql("delete from Exam_Report_Templet where " + string.Join(" and ", where)) > 0;
        }

        #region 执行科室设置

        /// <summary>The exam and lab classes with their settings; column 9 is the perform departments (DeptCode, comma separated).</summary>
        public static DataTable Get_G_B_ExamLis_Class_Info(string HospitalID)
        {
            return CBase.myDataTable("select ExamClass, ExamLisFlag, case ExamLisFlag when '1' then '检验' else '检查' end 类型, SerialNo, BillFlag, ApplySaveFlag, ReportSaveFlag,"
                + " DeptCode from G_B_ExamLis_Class where HospitalID = @p0 order by ExamLisFlag, SerialNo", HospitalID);
        }

        /// <summary>The departments (DeptID, DeptName) matching the predicates.</summary>
        public static DataTable GetDate_Clinic_PerformDept(ArrayList where)
        {
            return CBase.myDataTable("select DeptID, DeptName from G_B_Dept" + CBase.Where(where) + " order by DeptID");
        }

        /// <summary>The hospital's departments (DeptID, DeptName) to choose perform departments from.</summary>
        public static DataTable Get_G_B_Dept_Info(string HospitalID)
        {
            return CBase.myDataTable("select DeptID, DeptName from G_B_Dept where HospitalID = @p0 order by DeptID", HospitalID);
        }

        /// <summary>Sets the perform departments (comma separated) of a class.</summary>
        public static bool Update_Exam_Lis_Class_DeptCode(string HospitalID, string ExamClass, string ExamLisFlag, string DeptCode)
        {
            return CBase.ExecuteSql("update G_B_ExamLis_Class set DeptCode = @p3 where HospitalID = @p0 and ExamClass = @p1 and ExamLisFlag = @p2", HospitalID, ExamClass, ExamLisFlag, DeptCode) > 0;
        }

        /// <summary>Clears the perform departments of a class.</summary>
        public static bool Delete_Exam_Lis_Class_DeptCode(string HospitalID, string ExamClass, string ExamLisFlag)
        {
            return CBase.ExecuteSql("update G_B_ExamLis_Class set DeptCode = '' where HospitalID = @p0 and ExamClass = @p1 and ExamLisFlag = @p2", HospitalID, ExamClass, ExamLisFlag) > 0;
        }

        #endregion
    }
}
