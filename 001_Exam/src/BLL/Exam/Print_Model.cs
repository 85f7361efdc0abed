using DAL;

namespace BLL.Exam
{
    /// <summary>Where the hospital's report definitions lie (the report print screen).</summary>
    public class Print_Model
    {
        /// <summary>The application folder of the hospital's report definitions (parameter 报表路径; "~/Web/Report" unless set).</summary>
        public static string get_ReportPath(string HospitalID)
        {
            object v = CBase.GetScalar("select pvalue from G_B_Parameter where ParamKind = '+' and ParamName = @p0 and HospitalID = @p1", "报表路径", HospitalID);
            return v == null ? "~/Web/Report" : v.ToString();
        }
    }
}
