/*
 * Lists an exam report schedule for the signed-in hospital and serves AjaxPro calls from the
 * page's scripts. Page_Load turns the query string's filter values into a parameterized where
 * clause, made of strCondition plus the ordered values in conditionValues. It copies the clause
 * into hid_Condition and binds gvInfo through gvInfoDataBind. The paging and sorting handlers
 * rebind with the same two fields, so they rely on Page_Load having rebuilt them earlier in the
 * same request. The Ajax methods look up per-class flags, delete a report under the session's
 * hospital and worker, and check a bill's payment state.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DAL;
using BLL.Exam;
using AjaxPro;
using AdminBLL.Lab;

namespace Web.Exam
{
    public partial class Exam_Report_Schedule : System.Web.UI.Page
    {
        /// <summary>
        /// Where clause built by Page_Load. It stays empty when the query string has no ResultFlag,
        /// and then the list is requested with an empty condition and no values.
        /// </summary>
        private string strCondition = "";
        private ArrayList conditionValues = new ArrayList();

        /// <summary>The report screen's filters: the query string key and the column compared with its value.</summary>
        private static readonly string[,] Filters = { { "StartDate", "a.ReqDate >=" }, { "EndDate", "a.ReqDate <=" }, { "StartDate2", "a.ReportDate >=" },
            { "EndDate2", "a.ReportDate <=" }, { "ReqDept", "a.ReqDept =" }, { "ReqDoctor", "a.ReqDoctor =" }, { "Technician", "a.Technician1 =" },
            { "PerformDept", "a.PerformDept =" }, { "ExamClass", "a.ExamClass =" }, { "ExamSubClass", "a.ExamSubClass =" }, { "ResultFlag", "a.ResultFlag =" } };

        protected void Page_Load(object sender, EventArgs e)
        {

            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_Schedule));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();

            hid_HospitalID.Value = Session["HospitalID"].ToString();
            hid_WorkerID.Value = Session["WorkerID"].ToString();
            // The report screen's search sends its filters' values (any may be empty); the list is the signed-in hospital's.
            if (Request.QueryString["ResultFlag"] != null)
            {
                // The hospital limit comes first so the hospital ID takes @p0; only rows whose
                // ResultFlag is 5, 6, 7 or 8 are listed.
                strCondition = " where a.HospitalID = @p0 and a.ResultFlag in (5, 6, 7, 8)";
                conditionValues.Add(Session["HospitalID"].ToString());
                for (int i = 0; i < Filters.GetLength(0); i++)
                {
                    string strValue = Request.QueryString[Filters[i, 0]];
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        // The placeholder number is the count of values before this one is added,
                        // so it matches the index the value gets next. Example: with StartDate and
                        // ReqDept filled, this adds " and a.ReqDate >= @p1" then " and a.ReqDept =
                        // @p2". ResultFlag is itself a filter, so a non-empty value also narrows
                        // the 5 to 8 set to one flag.
                        strCondition += " and " + Filters[i, 1] + " @p" + conditionValues.Count;
                        conditionValues.Add(strValue);
                    }
                }
                // Only the clause text is copied to the hidden field; the placeholder values are
                // not included.
                hid_Condition.Value = strCondition;

                gvInfoDataBind(strCondition);
            }
        }

        [AjaxMethod]
        public string AjaxSendHospital(string strHospitalID)
        {
            // Exactly one matching row yields the hospitalidpacs value. Zero or several rows both
            // yield the text "error", which callers must tell apart from a real value.
            DataTable dtbRecord = Exam_Report.GetSendHospital(strHospitalID);
            if (dtbRecord.Rows.Count == 1)
            {
                return dtbRecord.Rows[0]["hospitalidpacs"].ToString();
            }
            else
            {
                return "error";
            }
        }

        [AjaxMethod]
        public string AjaxBillFlag(string ExamClass, string strHospitalID)
        {
            return  Exam_base.GetItemBillFlag(ExamClass,strHospitalID);
        }

        [AjaxMethod]
        public string AjaxApplySaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            DataTable dtbRecord = Exam_Report.GetApplySaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (dtbRecord.Rows.Count == 1)
            {
                return dtbRecord.Rows[0]["ApplySaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }

        [AjaxMethod]
        public string AjaxReportSaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            DataTable dtbRecord = Exam_Report.GetReportSaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (dtbRecord.Rows.Count == 1)
            {
                return dtbRecord.Rows[0]["ReportSaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public bool DeleteReport(string ExamNo, string PatientID, string AdmissionID, string strBillFlag, string ApplySaveFlag, string ReportSaveFlag, string strHospitalID, string strSendHospital, string strWorkerID)
        {
            if (HttpContext.Current.Session == null || HttpContext.Current.Session["HospitalID"] == null || HttpContext.Current.Session["WorkerID"] == null)
            {
                return false;
            }
            // The hospital and worker sent by the client are replaced with the session's, so the
            // deletion runs under the signed-in identity. With no session, or either value
            // missing, the method returns false before deleting.
            strHospitalID = HttpContext.Current.Session["HospitalID"].ToString();
            strWorkerID = HttpContext.Current.Session["WorkerID"].ToString();
            return Exam_Report.DeleteReport(ExamNo, PatientID, AdmissionID, strBillFlag, ApplySaveFlag, ReportSaveFlag, strHospitalID, strSendHospital, strWorkerID);
        }

        private void gvInfoDataBind(string strCondition)
        {
            // Reads the field conditionValues rather than a parameter, so those values must belong
            // to the clause passed in.
            DataTable dtbRecord = Exam_Report.GetExamReportList(strCondition, conditionValues.ToArray());
            if (dtbRecord != null && dtbRecord.Rows.Count > 0)
            {
                DataView dv = dtbRecord.DefaultView;
                // A saved sort is applied to the view before binding: SortExpression "X" with
                // direction "desc" gives "X desc". An empty or missing table binds null, so the
                // grid shows no rows.
                if (ViewState["SortExpression"] != null)
                {
                    string strSort = ViewState["SortExpression"].ToString() + " " + ViewState["SortDirection"].ToString();
                    dv.Sort = strSort;
                }
                gvInfo.DataSource = dv;
                gvInfo.DataBind();
            }
            else
            {
                gvInfo.DataSource = null;
                gvInfo.DataBind();
            }
        }

        protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvInfo.PageIndex = e.NewPageIndex;

            // Page_Load has already bound once in this request; this binds again with the new page
            // index.
            gvInfoDataBind(strCondition);
        }

        protected void gvInfo_Sorting(object sender, GridViewSortEventArgs e)
        {
            ViewState["SortExpression"] = e.SortExpression;
            // One direction is shared by all columns and flips on every sort. Sorting column A and
            // then column B gives A asc, then B desc.
            if (ViewState["SortDirection"] == null)
            {
                ViewState["SortDirection"] = "asc";
            }
            else
            {
                if (ViewState["SortDirection"].ToString() == "asc")
                {
                    ViewState["SortDirection"] = "desc";
                }
                else
                {
                    ViewState["SortDirection"] = "asc";
                }
            }

            gvInfoDataBind(strCondition);
        }

        protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only rows with more than three cells get action cells. Cell 0 gets a cursor and
            // tooltip but no click script here, while cells 1 to 3 call the page's Delete, Affirm
            // and Print scripts.
            if (e.Row.Cells.Count > 3)
            {
                e.Row.Cells[0].Style.Value = "cursor:hand";
                e.Row.Cells[0].ToolTip = "修改该报告";
                e.Row.Cells[1].Attributes.Add("onclick", "Delete()");
                e.Row.Cells[1].Style.Value = "cursor:hand";
                e.Row.Cells[1].ToolTip = "删除该报告";
                e.Row.Cells[2].Attributes.Add("onclick", "Affirm()");
                e.Row.Cells[2].Style.Value = "cursor:hand";
                e.Row.Cells[2].ToolTip = "签发该报告";
                e.Row.Cells[3].Attributes.Add("onclick", "Print()");
                e.Row.Cells[3].Style.Value = "cursor:hand";
                e.Row.Cells[3].ToolTip = "打印该报告";
            }
            
        }

        protected void gvInfo_DataBound(object sender, EventArgs e)
        {
        }

        [AjaxMethod]
        public bool IsBill(string strExamNo, string strPatientID, string strHospitalID)
        {
            string strReciptNo = Exam_Report.GetExamApplyReciptNo(strExamNo, strHospitalID);
            // The receipt number is expected as "type|document" with at least one '|', since index
            // 1 is read.
            string[] strReciptNoArr = strReciptNo.Split('|');
            string strReciptTypeNo = strReciptNoArr[0];
            string strReciptDocNo = strReciptNoArr[1];

            // Any prepay use, or a temporary record, makes the answer false; the answer is true
            // only when neither check finds one.
            if (Lab_Report.IsUsePrepay(strReciptTypeNo, strPatientID, strReciptDocNo, strHospitalID) == true)
            {
                return false;
            }

            if (Lab_Report.IsHaveTempRecord(strReciptTypeNo, strReciptDocNo, strHospitalID) == true)
            {
                return false;
            }

            return true;
        }
    }
}
