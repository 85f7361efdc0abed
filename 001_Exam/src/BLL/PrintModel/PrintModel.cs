using DAL;

namespace BLL.PrintModel
{
    /// <summary>The print templates of the hospital's printouts (type "13": exam requests).</summary>
    public class PrintModel
    {
        /// <summary>The path of the type's default template ("" when none is set).</summary>
        public static string GetPrtMPath(string PrtType, string DeptID, string HospitalID)
        {
            object v = CBase.GetScalar("select PrtPath from G_B_PrintModel where PrtType = @p0 and HospitalID = @p1 and DefaultFlag = 1", PrtType, HospitalID);
            return v == null ? "" : v.ToString();
        }

        /// <summary>The path of the type's template whose name is like the pattern ("条%码").</summary>
        public static string GetPrtMPathByName(string PrtType, string PrtName, string DeptID, string HospitalID)
        {
            object v = CBase.GetScalar("select PrtPath from G_B_PrintModel where PrtType = @p0 and HospitalID = @p1 and PrtName like @p2", PrtType, HospitalID, "%" + PrtName + "%");
            return v == null ? "" : v.ToString();
        }
    }
}
