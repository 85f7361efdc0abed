/*
 * Reads departments (DeptID, DeptName) from G_B_Dept through the clause CBase.Where builds from
 * the predicates, ordered by DeptID.
 */
using System.Collections;
using System.Data;
using DAL;

namespace BLL.Admin
{
    public class Dept
    {
        /// <summary>Departments (DeptID, DeptName) that match the predicates.</summary>
        public static DataTable GetDeptInfo(ArrayList where)
        {
            return CBase.myDataTable("select DeptID, DeptName from G_B_Dept" + CBase.Where(where) + " order by DeptID");
        }
    }
}
