using DAL;

namespace BLL.Admin
{
    public class UserPower
    {
        /// <summary>The account's rights in the system ("Exam", "Lab") as ",right1,right2,"; "" without any.</summary>
        public string getSysRights(string accountID, string sysName, string hospitalID)
        {
            object v = CBase.GetScalar("select Rights from G_B_Account_Rights where AccountID = @p0 and SysName = @p1 and HospitalID = @p2", accountID, sysName, hospitalID);
            return v == null ? "" : v.ToString();
        }
    }
}
