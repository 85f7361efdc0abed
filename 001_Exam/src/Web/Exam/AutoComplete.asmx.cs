using System.Data;
using System.Linq;
using System.Web.Script.Services;
using System.Web.Services;
using AjaxControlToolkit;
using DAL;

namespace Web.Exam
{
    /// <summary>The completion boxes' service: the signed-in hospital's workers and departments whose name or code starts
    /// with the typed text, as entries of the name and the id.</summary>
    [ScriptService]
    public class AutoComplete : WebService
    {
        [WebMethod(EnableSession = true)]
        public string[] GetWorker(string prefixText, int count)
        {
            return Items("select Name, WorkerID from G_B_Worker where HospitalID = @p0 and (Name like @p1 or WorkerID like @p1) order by WorkerID", prefixText, count);
        }

        [WebMethod(EnableSession = true)]
        public string[] GetDept(string prefixText, int count)
        {
            return Items("select DeptName, DeptID from G_B_Dept where HospitalID = @p0 and (DeptName like @p1 or DeptID like @p1) order by DeptID", prefixText, count);
        }

        string[] Items(string sql, string prefixText, int count)
        {
            return CBase.myDataTable(sql, Session["HospitalID"].ToString(), prefixText + "%").Rows.Cast<DataRow>().Take(count)
                .Select(r => AutoCompleteExtender.CreateAutoCompleteItem(r[0].ToString(), r[1].ToString())).ToArray();
        }
    }
}
