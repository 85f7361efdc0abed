using System.Collections;
using System.Data;
using DAL;

namespace BLL.Admin
{
    public class Parameter
    {
        /// <summary>The system parameters of a kind ("+", "oBill", "oDoct"), name to value.</summary>
        public static Hashtable getParameterInfo(string kind, string name, string hospitalID)
        {
            var ht = new Hashtable();
            var sql = "select ParamName, pvalue from G_B_Parameter where ParamKind = @p0 and HospitalID = @p1" + (string.IsNullOrEmpty(name) ? "" : " and ParamName = @p2");
            foreach (DataRow r in CBase.myDataTable(sql, kind, hospitalID, name).Rows) ht[r["ParamName"].ToString()] = r["pvalue"].ToString();
            return ht;
        }

        /// <summary>The maintained parameters of a system ("EXAM"), name to value.</summary>
        public static Hashtable getMaintParameterInfo(string sysName, string name, string hospitalID)
        {
            return getParameterInfo(sysName, name, hospitalID);
        }
    }
}
