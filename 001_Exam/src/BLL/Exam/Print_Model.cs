using System;

namespace BLL.Exam
{
    /// <summary>Where the hospital's report definitions lie (the report print screen).</summary>
    public class Print_Model
    {
        public static string get_ReportPath(string HospitalID) { throw new NotImplementedException(); }
    }
}
