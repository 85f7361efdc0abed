/*
 * Builds a list of SQL conditions from query-string filters on every request, including postbacks,
 * and stores it in ViewState. Bind then passes that list to GetExamLisBillInfo and fills the grid.
 * Every condition is limited to the session's hospital and department. A page change sets the new
 * index and binds again from the stored list.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.Exam
{
    public partial class ExamLis_FeeAffirm_Left : System.Web.UI.Page
    {
        private string strHospitalID = "";
        private string Flag = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            strHospitalID = Session["HospitalID"].ToString();
            string OrderDept, BillDate_Start, BillDate_End, PatientID, AdmissionID, PatientName;
            // The Request indexer returns null for an absent key, so each of these six parameters
            // must be present, even if empty; otherwise ToString throws.
            OrderDept = Request["OrderDept"].ToString().Trim();//开单科室
            BillDate_Start = Request["BillDate_Start"].ToString().Trim();//收费时间
            BillDate_End = Request["BillDate_End"].ToString().Trim();//收费时间
            PatientID = Request["PatientID"].ToString().Trim();//病人ID
            AdmissionID = Request["AdmissionID"].ToString().Trim();//门诊号
            PatientName = Request["PatientName"].ToString().Trim();//病人姓名

            ArrayList strLstWhere = new ArrayList();
            strLstWhere.Add("a.HospitalID='" + strHospitalID + "'");
            // The raw date strings are copied to hidden fields for the client, before any SQL
            // quoting.
            h_StartDate.Value = BillDate_Start;
            h_EndDate.Value = BillDate_End;

            // With only one date given, just that day matches, comparing BillDate as yyyy-MM-dd
            // text. With neither date given there is no date filter.
            if (BillDate_Start != "" && BillDate_End == "")//查询时间
            {
                strLstWhere.Add("convert(varchar(10),a.BillDate,120)='" + SqlValue(BillDate_Start) + "'");
            }
            if (BillDate_Start == "" && BillDate_End != "")
            {
                strLstWhere.Add("convert(varchar(10),a.BillDate,120)='" + SqlValue(BillDate_End) + "'");
            }

            if (BillDate_Start != "" && BillDate_End != "")
            {
                // With both dates, the condition "BillDate-1 < end" is the same as BillDate < end
                // + 1 day, so the whole end day is kept. A bill at 15:00 on the end day passes,
                // and one at midnight of the next day does not.
                strLstWhere.Add("a.BillDate >= '" + SqlValue(BillDate_Start) + "'");
                strLstWhere.Add("a.BillDate-1 < '" + SqlValue(BillDate_End) + "'");
            }
            if (OrderDept != "")
            {
                strLstWhere.Add("a.OrderDept='" + SqlValue(OrderDept) + "'");
            }
            if (PatientID != "")
            {
                strLstWhere.Add("a.PatientID='" + SqlValue(PatientID) + "' ");
            }
            if (PatientName != "")
            {
                // Matches the text anywhere in the patient name.
                strLstWhere.Add("b.Name like '%" + SqlValue(PatientName) + "%'");
            }
            strLstWhere.Add("a.PerformDept='" + Session["DeptID"].ToString() + "'");

            // Stored so that Bind can read the same conditions during the paging postback.
            ViewState["Arr"] = strLstWhere;

            Bind();
        }

        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void Bind()
        {
            DataTable dt = BLL.Exam.Exam_base.GetExamLisBillInfo(ViewState["Arr"] as ArrayList);
            sgv1.DataSource = dt;
            sgv1.DataBind();
        }

        protected void sgv1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
            }
        }

        protected void sgv1_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DoubleClick")
            {
               
            }
        }

        protected void sgv1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            this.sgv1.PageIndex = e.NewPageIndex;
            Bind();
        }
    }
}
