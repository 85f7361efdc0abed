/*
 * Lists fee bill detail rows for one patient admission performed by the session department, and
 * lets the browser confirm or cancel an item. Page_Load registers the class with AjaxPro and
 * copies the hospital and worker IDs into hidden fields for client script. When a Data value
 * arrives, it is turned into filter strings kept in ViewState, which Bind and the paging handler
 * read back, so later pages use the same filter. Row binding shows either the confirm button or
 * the cancel button, depending on the row's status text.
 */
using System;
using System.Data;
using System.Linq;
using AjaxPro;
using System.Collections;


namespace Web.Exam
{
    public partial class ExamLis_FeeAffirm_Right : System.Web.UI.Page
    {
        private string strHospitalID = "";
        //状态
        private string Flag = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam.ExamLis_FeeAffirm_Right));
            strHospitalID = Session["HospitalID"].ToString();
            h_HospitalID.Value = strHospitalID;
            h_Operator.Value = Session["WorkerID"].ToString();

            if (Request.QueryString["Flag"] != null)
            {
                Flag = Request.QueryString["Flag"].ToString();
            }

            if (Request["Data"] != null && Request["Data"].ToString() != "")
            {
                ArrayList arr = new ArrayList();
                arr.Add("a.HospitalID='" + strHospitalID + "'");
                string Data = Request["Data"].ToString();
                if (Data.Contains('|'))
                {
                    // Data is read as PatientID|AdmissionID|start|end, e.g. P1|A1|| gives patient
                    // and admission filters with no date bounds; once a pipe is present at least
                    // four parts are needed, or indexing throws. Quotes are doubled before
                    // splitting.
                    string[] SplitData = Data.Replace("'", "''").Split('|');
                    arr.Add("a.PatientID='" + SplitData[0] + "'");
                    arr.Add("a.AdmissionID='" + SplitData[1] + "'");
                    // Hidden fields get the unescaped IDs so client script sees the raw values.
                    this.h_PatientID.Value = SplitData[0].Replace("''", "'");
                    this.h_AdmissionID.Value = SplitData[1].Replace("''", "'");
                    if (SplitData[2] != "")
                    {
                        arr.Add("a.BillDate>= '" + SplitData[2] + "'");
                    }
                    if (SplitData[3] != "")
                    {
                        arr.Add("a.BillDate-1<'" + SplitData[3] + "'");
                    }
                }
                // The performing-department filter from the session is added even when Data has no
                // pipe.
                arr.Add("a.PerformDept='" + Session["DeptID"].ToString() + "'");

                ViewState["Arr"] = arr;
                Bind();
            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public bool UpdateBillAffirmFlag(string PatientID, string AdmissionID, string ItemNo, string HospitalID, string Flag, string Operator)
        {
            System.Web.SessionState.HttpSessionState session = System.Web.HttpContext.Current.Session;
            // Returns false when the session or its hospital or worker entry is missing; the
            // update then uses those session values, not the HospitalID and Operator arguments.
            if (session == null || session["HospitalID"] == null || session["WorkerID"] == null)
            {
                return false;
            }
            return BLL.Exam.Exam_base.UpdateBillAffirmFlag(PatientID, AdmissionID, ItemNo, session["HospitalID"].ToString(), Flag, session["WorkerID"].ToString());
        }

        private void Bind()
        {
            DataTable dt = BLL.Exam.Exam_base.GetExamLisBillDetailInfo(ViewState["Arr"] as ArrayList);
            sgv1.DataSource = dt;
            sgv1.DataBind();
        }

        protected void sgv1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            System.Web.UI.WebControls.DataControlRowType type = e.Row.RowType;
            // Only rows with more than three cells are styled; cell 15 is hidden, and a cell 8
            // holding 已确认 (confirmed) shows the cancel button, while any other text shows the
            // confirm button.
            if (e.Row.Cells.Count > 3)
            {
                e.Row.Cells[1].Attributes.Add("onclick", "Affirm()");
                e.Row.Cells[1].Style.Value = "cursor:hand";
                e.Row.Cells[15].Style.Value = "display:none";
                if (e.Row.Cells[1].FindControl("btnCancel") != null)
                {
                    if (e.Row.Cells[8].Text.Trim() == "已确认")
                    {
                        ((System.Web.UI.WebControls.ImageButton)e.Row.Cells[1].FindControl("btnConfirm")).Style.Value = ("display:none");
                        ((System.Web.UI.WebControls.ImageButton)e.Row.Cells[1].FindControl("btnCancel")).Style.Value = ("display:block");
                    }
                    else
                    {
                        ((System.Web.UI.WebControls.ImageButton)e.Row.Cells[1].FindControl("btnCancel")).Style.Value = ("display:none");
                        ((System.Web.UI.WebControls.ImageButton)e.Row.Cells[1].FindControl("btnConfirm")).Style.Value = ("display:block");
                    }
                }
            }
        }

        protected void sgv1_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DoubleClick")
            {

            }
        }

        /// <summary>
        /// Paging rebinds with the filter list stored in ViewState, so the same rows are paged.
        /// </summary>
        protected void sgv1_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            this.sgv1.PageIndex = e.NewPageIndex;
            this.Bind();
        }

    }
}
