/*
 * Reads workers from G_B_Worker through the clause CBase.Where builds from the predicates, ordered
 * by WorkerID. The one table is wrapped in a new DataSet.
 */
using System.Collections;
using System.Data;
using DAL;

namespace BLL.Admin
{
    public class Person
    {
        /// <summary>Workers (WorkerID, Name, DeptIDServe, job) that match the predicates.</summary>
        public static DataSet GetPersonInfo(ArrayList where)
        {
            var ds = new DataSet();
            ds.Tables.Add(CBase.myDataTable("select WorkerID, Name, DeptIDServe, job from G_B_Worker" + CBase.Where(where) + " order by WorkerID"));
            return ds;
        }
    }
}
