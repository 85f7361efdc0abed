/*
 * Drives the examination request form: Page_Load reads the login session and the query string,
 * fills the lookup dropdowns and, according to Flag and Mode, prefills the patient from an
 * existing request, an inpatient record, an outpatient visit or a pathway item. btnSave_Click
 * collects the form controls and client-filled hidden fields into several comma- and
 * pipe-delimited strings (request header, patient record, order, interface record, fee header with
 * bill lines). It hands them all to a single Exam_Insert call and then writes alert, print and
 * window-closing scripts. The AjaxPro methods give client script lookups while the form is edited.
 * ExamNo is state shared across the methods: it comes from the query string, is replaced by the
 * loaded row or by a newly generated number, and keys every load and the save.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HisControl;
using AjaxPro;
using BLL;
using BLL.Admin;

namespace Web.Exam
{
    public partial class Exam_Application : System.Web.UI.Page
    {
        /// <summary>
        /// Request number. Page_Load takes it from the query string on every request,
        /// GetInfo_Single replaces it with the stored value, and MaxExamNo replaces it with a new
        /// one before a save that is not an edit.
        /// </summary>
        public string ExamNo = "";
        /// <summary>
        /// HTML table rows built by Get_ExamItem, one per stored item, appended in row order; empty
        /// unless an existing request is loaded.
        /// </summary>
        public string ItemInfo = "";
        /// <summary>
        /// HTML table rows built by Get_ExamBillItem, one per stored bill line, each with thirteen
        /// cells including a derived unit price.
        /// </summary>
        public string BillItemInfo = "";
        /// <summary>
        /// Read from the query string; Page_Load uses it only in Cpath mode to find the exam class,
        /// sub class and items.
        /// </summary>
        public string ItemID = "";
        /// <summary>
        /// Filled only in Cpath mode as "ExamPriceCode,ExamItem|" pairs, each pair ending with a
        /// pipe.
        /// </summary>
        public string CpathItemInfo = "";
        /// <summary>
        /// Read from the query string; goes into the order string and into the Cpath execution
        /// notes when saving.
        /// </summary>
        public string ExecID = "";

        /// <summary>
        /// Hospital the request is written for: the HospitalID query parameter when given,
        /// otherwise the session hospital. hid_SesID keeps the session hospital, and a difference
        /// between the two marks a request for another hospital.
        /// </summary>
        private string strHospitalID = "";

        /// <summary>
        /// Worker, department ID and department name are copied from the session on every request,
        /// so postbacks see the same values as the first load.
        /// </summary>
        private string WorkerID = "";
        private string DeptID = "";
        private string DeptName = "";
        /// <summary>
        /// Status code placed in the interface record: "9" for Flag 1 or 2 in iDOCT or Cpath mode,
        /// "0" otherwise. The first-load block resets it to "0", and btnSave_Click sets "9" again
        /// for Flag 1 in those modes.
        /// </summary>
        public string MedicalStaust;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, so the AjaxMethod members below
            // stay callable from client script after a postback.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Application));
            // The Session values read just below are converted with ToString without a null check,
            // so the session must already hold HospitalID, WorkerID, DeptID and DeptName or the
            // page throws here.
            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();

            // hid_SesID holds the login hospital; it is compared with hid_HospitalID further down
            // to detect a request made for another hospital.
            hid_SesID.Value = Session["HospitalID"].ToString();
            WorkerID = Session["WorkerID"].ToString();
            DeptID = Session["DeptID"].ToString();
            DeptName = Session["DeptName"].ToString();

            // The empty Hashtable is replaced at once by the hospital's parameter table read on
            // the next line.
            Hashtable MypatientParameter = new Hashtable();
            //检查申请：使用预交金扣款参数
            MypatientParameter = BLL.Admin.Parameter.getParameterInfo("+", "", hid_SesID.Value);
            // A missing parameter or the value "0" locks the card number box and sets
            // hidPrePayFlag to "0". Any other value unlocks it and sets "1", which later allows
            // the prepayment balance check in btnSave_Click.
            if (MypatientParameter["门诊使用预交金扣款"] == null || (MypatientParameter["门诊使用预交金扣款"] != null && MypatientParameter["门诊使用预交金扣款"].ToString() == "0"))
            {
                txtCardNo.ReadOnly = true;
                hidPrePayFlag.Value = "0";
            }
            else
            {
                txtCardNo.ReadOnly = false;
                hidPrePayFlag.Value = "1";
            }
            // These query-string reads run on postbacks as well, so the hidden fields and members
            // are set again from the URL before any click handler runs.
            if (Request.QueryString["ExamNo"] != null)
            {
                ExamNo = Request.QueryString["ExamNo"].ToString();
            }
            if (Request.QueryString["Flag"] != null)
            {
                hidFlag.Value = Request.QueryString["Flag"].ToString();
            }
            if (Request.QueryString["Mode"] != null)
            {
                hidMode.Value = Request.QueryString["Mode"].ToString();
            }
            if (Request.QueryString["AdmissionID"] != null)
            {
                hid_AdmissionID.Value = Request.QueryString["AdmissionID"].ToString();
            }
            // With no HospitalID parameter the session hospital is used, so strHospitalID and
            // hid_HospitalID always hold a value after this block.
            if (Request.QueryString["HospitalID"] != null)
            {
                strHospitalID = Request.QueryString["HospitalID"].ToString();
                hid_HospitalID.Value = strHospitalID;
            }
            else
            {
                strHospitalID = Session["HospitalID"].ToString();
                hid_HospitalID.Value = strHospitalID;
            }
            if (Request.QueryString["ItemID"] != null)
            {
                ItemID = Request.QueryString["ItemID"].ToString();
            }
            if (Request.QueryString["ExecID"] != null)
            {
                ExecID = Request.QueryString["ExecID"].ToString();
            }
            // For another hospital's request the patient source is forced to "6" and locked, and
            // the organisation name becomes the session hospital name. At save time such a request
            // also gets admission "0" and a blank patient ID.
            if (hid_SesID.Value != hid_HospitalID.Value)
            {
                ddlPatientSource.SelectedValue = "6";
                ddlPatientSource.Enabled = false;
                txtOrganizationName.Text = Session["HospitalName"].ToString();
                txtOrganizationName.ReadOnly = true;
            }
            //绑定检查检验类别和科室，描述
            Bind_GBExamLisClass();
            // Computed on every request. The first-load block below overwrites it with "0", so
            // this value only lasts on postbacks.
            if (hidFlag.Value == "1" || hidFlag.Value == "2")
            {
                if (hidMode.Value == "iDOCT" || hidMode.Value == "Cpath")
                {
                    MedicalStaust = "9";
                }
                else
                {
                    MedicalStaust = "0";
                }
            }
            else
            {
                MedicalStaust = "0";
            }

            // Everything in this block runs on the first load only; on postbacks the controls keep
            // the values restored from view state.
            if (!IsPostBack)
            {
                //诊断病史配置信息
                Hashtable hsClinicParam = new Hashtable();
                // The diagnosis and medical-history settings are copied into hidden fields only
                // when the keys exist; otherwise those fields keep their markup values.
                hsClinicParam = BLL.Admin.Parameter.getMaintParameterInfo("EXAM", "", strHospitalID);
                if (hsClinicParam["检查申请之诊断"] != null)
                {
                    hidDiagnoseConfig.Value = hsClinicParam["检查申请之诊断"].ToString();
                }
                if (hsClinicParam["检查申请之病史"] != null)
                {
                    hidClinicReportConfig.Value = hsClinicParam["检查申请之病史"].ToString();
                }
                //申请院区
                BindHospital();
                // The requesting-hospital list defaults to the login hospital, even when the
                // request is for another hospital.
                ddlHospital.SelectedValue = Session["HospitalID"].ToString();
                // The exam class list has just been rebuilt with the blank placeholder first, so
                // the bill flag is looked up for an empty class here. The result is kept in
                // hidsParameter and later passed to Exam_Insert.
                hidsParameter.Value = AjaxBillFlag(ddlExamClass.SelectedValue, strHospitalID);
                // The default request date is the server's current time in 24-hour format; the
                // same text later also serves as the gather date.
                txtReqDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //绑定费类别
                BindG_B_Fee_Type(hid_SesID.Value);

                //执行科室
                BindPerformDept(hid_SesID.Value);
                Bind_GBExamLisInstrument();

                // Sets the status back to "0" for the first render, even in the iDOCT and Cpath
                // cases set above.
                MedicalStaust = "0";
                // Flag 2 opens an existing request for editing. In iDOCT or oDOCT mode the patient
                // source is fixed and the bed, department and organisation inputs are hidden.
                // GetInfo_Single must run before the two item loaders because it replaces ExamNo
                // with the stored value they query by.
                if (hidFlag.Value == "2")
                {
                    if (hidMode.Value == "iDOCT")
                    {
                        ddlPatientSource.SelectedValue = "2";
                        ddlPatientSource.Enabled = false;
                        btnBedSel.Style.Value = "display:none";
                        btnReqDept.Style.Value = "display:none";
                        tdOrganizationName1.Visible = false;
                        tdOrganizationName2.Visible = false;
                    }
                    if (hidMode.Value == "oDOCT")
                    {
                        ddlPatientSource.SelectedValue = "1";
                        ddlPatientSource.Enabled = false;
                        btnBedSel.Style.Value = "display:none";
                        btnReqDept.Style.Value = "display:none";
                        tdOrganizationName1.Visible = false;
                        tdOrganizationName2.Visible = false;
                    }

                    txtBedNo.ReadOnly = true;
                    GetInfo_Single();
                    Get_ExamItem();

                    Get_ExamBillItem();
                }
                if (hidFlag.Value == "1")
                {
                    // The PatientID and RoomBedNo query parameters are read without a null check,
                    // so both must be present whenever Flag is 1 in iDOCT or Cpath mode.
                    if (hidMode.Value == "iDOCT" || hidMode.Value == "Cpath")
                    {
                        txtPatientID.Text = Request.QueryString["PatientID"].Trim();
                        txtBedNo.Text = Request.QueryString["RoomBedNo"].ToString();
                        txtPatientID.ReadOnly = true;
                        txtBedNo.ReadOnly = true;

                        // The doctor list is bound for the session department before the current
                        // worker is selected in it.
                        BindDocotr(DeptID);
                        ddlReqDoctor.SelectedValue = WorkerID;

                        DataTable dt1 = GetPatientMasterInfo(txtPatientID.Text, hid_SesID.Value);
                        // The patient fields are filled and locked only when exactly one master
                        // row is found; zero or several rows leave the form editable.
                        if (dt1.Rows.Count == 1)
                        {
                            // "+" in the visit number box is the marker that btnSave_Click turns
                            // into a freshly generated visit number for non-admitted patients.
                            txtVisitNo.Text = "+";
                            txtName.Text = dt1.Rows[0]["name"].ToString();
                            ddl_Sex.SelectedValue = dt1.Rows[0]["sex"].ToString().Trim();
                            txtBirthday.Text = dt1.Rows[0]["birthday"].ToString();
                            ddlFeeType.SelectedValue = dt1.Rows[0]["feetype"].ToString();
                            //开立检验时诊断赋值
                            hidReqDeptID.Value = DeptID;
                            txtReqDept.Text = Session["DeptName"].ToString();
                            txtReqDept.ReadOnly = true;
                            txt_Diagnose.Text = dt1.Rows[0]["DiagnsisDesc"].ToString();
                            // The hidden diagnosis code receives the same description text as the
                            // visible diagnosis box.
                            hid_DiagCode.Value = dt1.Rows[0]["DiagnsisDesc"].ToString();
                            txtVisitNo.ReadOnly = true;
                            txtName.ReadOnly = true;
                            // The sex dropdown is locked only when the record holds a sex value,
                            // so a blank value can still be chosen by the user.
                            if (dt1.Rows[0]["sex"].ToString().Trim() != "")
                            {
                                ddl_Sex.Enabled = false;
                            }
                            txtBirthday.ReadOnly = true;
                            ddlFeeType.Enabled = false;
                            ddlPatientSource.SelectedValue = "2";
                            ddlPatientSource.Enabled = false;
                            btnBedSel.Style.Value = "display:none";
                            btnReqDept.Style.Value = "display:none";
                            tdOrganizationName1.Visible = false;
                            tdOrganizationName2.Visible = false;
                        }
                    }
                }
                // Cpath mode takes the perform department, exam class and sub class from the
                // pathway item. If the item has no configuration, an alert is written and
                // Response.End stops the page.
                if (hidMode.Value == "Cpath")
                {
                    DataTable dtExamClass = BLL.Exam.Exam_base.Get_CP_ExamByItemID(ItemID, hid_SesID.Value);
                    if (dtExamClass.Rows.Count > 0)
                    {
                        // Setting SelectedValue to a value not in the bound list throws, so each
                        // assignment is wrapped and falls back to the first entry, which is the
                        // blank placeholder.
                        try
                        {
                            ddlPerformDept.SelectedValue = dtExamClass.Rows[0]["PerformDept"].ToString();
                        }
                        catch
                        {
                            ddlPerformDept.SelectedIndex = 0;
                        }
                        try
                        {
                            ddlExamClass.SelectedValue = dtExamClass.Rows[0]["ExamClass"].ToString();
                        }
                        catch
                        {
                            ddlExamClass.SelectedIndex = 0;
                        }
                        hidExamSubClass.Value = dtExamClass.Rows[0]["ExamSubClass"].ToString();
                        dtExamClass = BLL.Exam.Exam_base.Get_ExamItemByItemID(ItemID, hid_SesID.Value);
                        for (int i = 0; i < dtExamClass.Rows.Count; i++)
                        {
                            // Example: two rows with price codes A1 and B2 and items X and Y
                            // produce "A1,X|B2,Y|".
                            CpathItemInfo = CpathItemInfo + dtExamClass.Rows[i]["ExamPriceCode"].ToString() + "," + dtExamClass.Rows[i]["ExamItem"].ToString() + "|";
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('当前项目没有维护检查申请信息。');</script>");
                        Response.End();
                    }
                }
                // Outpatient doctor opening a new request. The VisitNo parameter must be present;
                // a literal "%2B" arriving after decoding is read as "+", the URL-encoded form of
                // a plus sign.
                if (hidMode.Value == "oDOCT" && hidFlag.Value == "1")
                {
                    string strVisitNo1 = "";
                    if (Request.QueryString["VisitNo"].ToString() == "%2B")
                    {
                        strVisitNo1 = "+";
                    }
                    else
                    {
                        strVisitNo1 = Request.QueryString["VisitNo"].ToString();
                    }
                    // A real visit number loads the patient by visit and also prefills the
                    // diagnosis from DiagDesc.
                    if (strVisitNo1 != "+")
                    {
                        DataTable dtLab = AdminBLL.Lab.LAB_base.GetPatInfoByVisitNo(strVisitNo1, hid_SesID.Value);
                        BindDocotr(DeptID);
                        ddlReqDoctor.SelectedValue = WorkerID;
                        // As with the inpatient branch, fields are filled and locked only for
                        // exactly one matching row.
                        if (dtLab.Rows.Count == 1)
                        {
                            txtPatientID.Text = dtLab.Rows[0]["PatientID"].ToString();
                            txtName.Text = dtLab.Rows[0]["PatientName"].ToString();
                            txtVisitNo.Text = dtLab.Rows[0]["VisitNo"].ToString();
                            ddl_Sex.SelectedValue = dtLab.Rows[0]["sex"].ToString().Trim();
                            ddlFeeType.SelectedValue = dtLab.Rows[0]["FeeType"].ToString();
                            txtBirthday.Text = dtLab.Rows[0]["Birthday"].ToString();
                            txt_Diagnose.Text = dtLab.Rows[0]["DiagDesc"].ToString();
                            hid_DiagCode.Value = dtLab.Rows[0]["DiagDesc"].ToString();
                            txtBedNo.Text = "";
                            txtPatientID.ReadOnly = true;
                            txtName.ReadOnly = true;
                            txtVisitNo.ReadOnly = true;
                            if (dtLab.Rows[0]["sex"].ToString().Trim() != "")
                            {
                                ddl_Sex.Enabled = false;
                            }
                            ddlFeeType.Enabled = false;
                            txtBirthday.ReadOnly = true;
                            txtBedNo.ReadOnly = true;
                            txtReqDept.Text = DeptName;
                            txtReqDept.ReadOnly = true;
                            hidReqDeptID.Value = DeptID;
                            ddlReqDoctor.SelectedValue = WorkerID;
                            // An outpatient request carries no admission, so the hidden admission
                            // ID is cleared and btnSave_Click then saves admission "0".
                            hid_AdmissionID.Value = "";
                            ddlPatientSource.SelectedValue = "1";
                            ddlPatientSource.Enabled = false;
                            btnBedSel.Style.Value = "display:none";
                            btnReqDept.Style.Value = "display:none";
                            tdOrganizationName1.Visible = false;
                            tdOrganizationName2.Visible = false;

                        }
                    }
                    // Visit number "+" means no visit yet, so the patient is found by PatientID
                    // instead. This lookup returns a Name column, does not prefill the diagnosis,
                    // and leaves the request department box editable.
                    if (strVisitNo1 == "+")
                    {
                        DataTable dtLab = AdminBLL.Lab.LAB_base.GetPatInfoByPatientID(Request.QueryString["PatientID"].ToString(), hid_SesID.Value);
                        BindDocotr(DeptID);
                        ddlReqDoctor.SelectedValue = WorkerID;
                        if (dtLab.Rows.Count == 1)
                        {
                            txtPatientID.Text = dtLab.Rows[0]["PatientID"].ToString();
                            txtName.Text = dtLab.Rows[0]["Name"].ToString();
                            txtVisitNo.Text = dtLab.Rows[0]["VisitNo"].ToString();
                            ddl_Sex.SelectedValue = dtLab.Rows[0]["sex"].ToString().Trim();
                            ddlFeeType.SelectedValue = dtLab.Rows[0]["FeeType"].ToString();
                            txtBirthday.Text = dtLab.Rows[0]["Birthday"].ToString();
                            txtBedNo.Text = "";
                            txtPatientID.ReadOnly = true;
                            txtName.ReadOnly = true;
                            txtVisitNo.ReadOnly = true;
                            if (dtLab.Rows[0]["sex"].ToString().Trim() != "")
                            {
                                ddl_Sex.Enabled = false;
                            }
                            ddlFeeType.Enabled = false;
                            txtBirthday.ReadOnly = true;
                            txtBedNo.ReadOnly = true;
                            txtReqDept.Text = DeptName;
                            hidReqDeptID.Value = DeptID;
                            ddlReqDoctor.SelectedValue = WorkerID;
                            hid_AdmissionID.Value = "";
                            ddlPatientSource.SelectedValue = "1";
                            ddlPatientSource.Enabled = false;
                            btnBedSel.Style.Value = "display:none";
                            btnReqDept.Style.Value = "display:none";
                            tdOrganizationName1.Visible = false;
                            tdOrganizationName2.Visible = false;
                        }
                    }
                }
                // When an edit is opened for a request whose ResultStatus is not "申请", the form
                // becomes read-only and the save and reset buttons are hidden.
                if (Request.QueryString["Flag"] != null && Request.QueryString["ResultStatus"] != null)
                {
                    if (hidFlag.Value == "2" && Request.QueryString["ResultStatus"].ToString() != "申请")
                    {
                        Response.Write("<script>alert('该申请不是申请状态，不能修改！');</script>");
                        // The three loops walk only the form's direct child controls, so controls
                        // placed inside other containers keep their current state.
                        foreach (Control c in this.Page.Form.Controls)
                        {
                            if (c is TextBox)
                            {
                                TextBox q = (TextBox)c;
                                q.ReadOnly = true;
                            }
                        }
                        foreach (Control c in this.Page.Form.Controls)
                        {
                            if (c is DropDownList)
                            {
                                DropDownList q = (DropDownList)c;
                                q.Enabled = false;
                            }
                        }
                        foreach (Control c in this.Page.Form.Controls)
                        {
                            if (c is CheckBox)
                            {
                                CheckBox q = (CheckBox)c;
                                q.Enabled = false;
                            }
                        }

                        // The buttons are hidden through inline style, so they still exist server
                        // side and in view state.
                        btnReSet.Style.Add("display", "none");
                        btnSave.Style.Add("display", "none");
                    }
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so a value fits inside the quoted literals of the where
        /// fragments built in this class, e.g. ab'c becomes ab''c; null is returned unchanged.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 绑定执行科室

        /// <summary>
        /// Binds the perform departments of a hospital, then inserts a placeholder with an empty
        /// value at index 0, so "nothing chosen" reads as "".
        /// </summary>
        private void BindPerformDept(string strHospitalID)
        {
            DataTable dt = BLL.Exam.Exam_base.GetPerformDept(strHospitalID);
            ddlPerformDept.DataSource = dt;
            ddlPerformDept.DataValueField = "DeptID";
            ddlPerformDept.DataTextField = "DeptName";
            ddlPerformDept.DataBind();
            ddlPerformDept.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// Client-side counterpart of BindPerformDept; it returns the raw table without the
        /// placeholder.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable GetPerformDept(string strHospitalID)
        {
            return BLL.Exam.Exam_base.GetPerformDept(strHospitalID);
        }
        #endregion
        #region 绑定申请院区

        /// <summary>
        /// Binds the hospitals returned for the "ExamFlag" lookup. A null or empty result leaves
        /// the dropdown as it was.
        /// </summary>
        private void BindHospital()
        {
            DataTable dt = null;
            dt = BLL.Exam.Exam_base.Get_SupplyHospital(strHospitalID, "ExamFlag");
            if (dt != null && dt.Rows.Count > 0)
            {
                this.ddlHospital.DataSource = dt;
                this.ddlHospital.DataTextField = "HospitalName";
                this.ddlHospital.DataValueField = "HospitalID";
                this.ddlHospital.DataBind();
            }

        }
        #endregion

        /// <summary>
        /// Thin wrapper; the new DataTable is replaced by the BLL result, which Page_Load then
        /// checks for exactly one row.
        /// </summary>
        public DataTable GetPatientMasterInfo(string strPatientID, string strHospitalID)
        {
            DataTable dt = new DataTable();
            dt = BLL.Exam.Exam_Report.GetPatientMasterInfo(strPatientID, strHospitalID);
            return dt;
        }

        /// <summary>
        /// Loads one stored request. The where text becomes e.g. "where a.ExamNo='X'and
        /// a.HospitalID='Y'", filtered by the session hospital held in hid_SesID rather than
        /// strHospitalID.
        /// </summary>
        protected void GetInfo_Single()
        {
            string strWhere = "";
            strWhere = strWhere + "where a.ExamNo='" + SqlEscape(ExamNo) + "'";
            strWhere = strWhere + "and a.HospitalID='" + SqlEscape(hid_SesID.Value) + "'";

            DataTable dtExamApply = BLL.Exam.Exam_base.Get_ExamApplySingle(strWhere);
            if (dtExamApply != null && dtExamApply.Rows.Count > 0)
            {
                txtPatientID.Text = dtExamApply.Rows[0]["病人ID"].ToString();
                txtPatientID.ReadOnly = true;
                txtVisitNo.Text = dtExamApply.Rows[0]["就诊号"].ToString();
                txtVisitNo.ReadOnly = true;
                // ExamNo is replaced by the stored value here, and Get_ExamItem and
                // Get_ExamBillItem query by it afterwards.
                ExamNo = dtExamApply.Rows[0]["检查申请序号"].ToString();
                txtName.Text = dtExamApply.Rows[0]["姓名"].ToString();
                txtName.ReadOnly = true;
                ddl_Sex.SelectedValue = dtExamApply.Rows[0]["性别"].ToString();
                ddl_Sex.Enabled = false;

                txtBirthday.Text = dtExamApply.Rows[0]["出生日期"].ToString();
                txtBirthday.ReadOnly = true;

                ddlFeeType.SelectedValue = dtExamApply.Rows[0]["费别"].ToString();
                ddlFeeType.Enabled = false;

                ddlExamClass.SelectedValue = dtExamApply.Rows[0]["检查类别"].ToString();
                ddlPerformDept.SelectedValue = dtExamApply.Rows[0]["执行科室"].ToString();
                txtReqDept.Text = dtExamApply.Rows[0]["申请科室名称"].ToString();
                hidReqDeptID.Value = dtExamApply.Rows[0]["申请科室"].ToString();
                BindDocotr(hidReqDeptID.Value);
                ddlReqDoctor.SelectedValue = dtExamApply.Rows[0]["申请医生"].ToString();
                txtReqDate.Text = dtExamApply.Rows[0]["申请日期"].ToString();
                ddlExamDevice.SelectedValue = dtExamApply.Rows[0]["使用仪器"].ToString();
                string memo = dtExamApply.Rows[0]["申请备注"].ToString();
                // Reverses the memo format written by btnSave_Click, "病史：" + history + "； " +
                // memo. Substring(3, …) skips the three-character prefix. Example: "病史：AB； CD"
                // splits into "AB" and "CD".
                if (memo.Contains("病史："))
                {
                    try
                    {
                        txtClinicReport.Text = memo.Substring(3, memo.IndexOf("； ") - 3);
                        txtReqMemo.Text = memo.Substring(memo.IndexOf("； ") + 2, memo.Length - memo.IndexOf("； ") - 2);
                    }
                    catch
                    {
                        // If the "； " separator is missing, IndexOf returns -1, Substring throws,
                        // and the whole memo lands in both boxes.
                        txtClinicReport.Text = memo;
                        txtReqMemo.Text = memo;
                    }
                }
                else
                {
                    txtReqMemo.Text = memo;
                }

                txt_Diagnose.Text = dtExamApply.Rows[0]["诊断"].ToString();
                hid_DiagCode.Value = dtExamApply.Rows[0]["诊断"].ToString();
                txtClinicSYMP.Text = dtExamApply.Rows[0]["临床症状"].ToString();
                txtPHYSSIGN.Text = dtExamApply.Rows[0]["体征"].ToString();
                txtRELEVANTDiag.Text = dtExamApply.Rows[0]["其他诊断"].ToString();
                txtRELEVANTLis.Text = dtExamApply.Rows[0]["相关化验结果"].ToString();
                txtAllCost.Text = dtExamApply.Rows[0]["费用"].ToString();
                txtAllFee.Text = dtExamApply.Rows[0]["应收费用"].ToString();
                hidExamSubClass.Value = dtExamApply.Rows[0]["检查子类别"].ToString();
                // The patient source is taken from the stored row, overriding whatever the mode
                // branch in Page_Load selected.
                ddlPatientSource.SelectedValue = dtExamApply.Rows[0]["病人来源"].ToString();

            }
        }
        /// <summary>
        /// Builds ItemInfo from the stored items. Number and code go in hidden cells, the cost is
        /// wrapped in a link calling FeeSel(2), and each row ends with a delete image calling
        /// deleteRow().
        /// </summary>
        protected void Get_ExamItem()
        {
            DataTable dtItemInfo = BLL.Exam.Exam_base.Get_ExamItem(ExamNo, hid_SesID.Value);
            if (dtItemInfo != null && dtItemInfo.Rows.Count > 0)
            {
                for (int i = 0; i < dtItemInfo.Rows.Count; i++)
                {
                    string num1 = dtItemInfo.Rows[i]["项目序号"].ToString();
                    string code1 = dtItemInfo.Rows[i]["检查项目代码"].ToString();
                    string itemname1 = dtItemInfo.Rows[i]["检查项目描述"].ToString();
                    string cost1 = "<a href='#' onclick='FeeSel(2)'>" + dtItemInfo.Rows[i]["费用"].ToString() + "</a>";
                    string feecost1 = dtItemInfo.Rows[i]["应收费用"].ToString();
                    string imgstr = "<img src='../Image/Gridbutton/delete.gif' style='cursor:hand' onclick='deleteRow()'/>";
                    ItemInfo = ItemInfo + "<tr ><td  style='display:none'>" + num1
                                + "</td><td  style='display:none'>" + code1
                                + "</td><td align='left'>" + itemname1
                                + "</td><td>" + cost1 + "</td><td >" + feecost1 + "</td><td>"
                                + imgstr + "</td></tr>";
                }
            }
        }

        /// <summary>
        /// Builds BillItemInfo from the stored bill lines, filtered by ExamNo and the session
        /// hospital, with one thirteen-cell row per line.
        /// </summary>
        protected void Get_ExamBillItem()
        {
            ArrayList alist = new ArrayList();
            alist.Add("a.ExamNo='" + SqlEscape(ExamNo) + "'");
            alist.Add("a.HospitalID='" + SqlEscape(hid_SesID.Value) + "'");

            DataTable dtItemInfo = BLL.Exam.Exam_base.Get_ExamBillItem(alist);
            if (dtItemInfo != null && dtItemInfo.Rows.Count > 0)
            {
                for (int i = 0; i < dtItemInfo.Rows.Count; i++)
                {
                    string ExamItemNo1 = dtItemInfo.Rows[i]["项目序号"].ToString();
                    string ID1 = dtItemInfo.Rows[i]["费用项目序号"].ToString();
                    string ClinicClass1 = dtItemInfo.Rows[i]["项目类别"].ToString();
                    string ClinicCode1 = dtItemInfo.Rows[i]["项目代码"].ToString();
                    string ClinicName1 = dtItemInfo.Rows[i]["项目名称"].ToString();
                    string Specification1 = dtItemInfo.Rows[i]["项目规格"].ToString();
                    string Unit1 = dtItemInfo.Rows[i]["单位"].ToString();
                    string Fee1 = dtItemInfo.Rows[i]["费用"].ToString();
                    string Price1 = dtItemInfo.Rows[i]["应收费用"].ToString();
                    string ExecDeptID1 = dtItemInfo.Rows[i]["执行科室"].ToString();
                    string ExecDeptName1 = dtItemInfo.Rows[i]["执行科室名称"].ToString();
                    string Qty1 = dtItemInfo.Rows[i]["数量"].ToString();
                    
                    // A zero or blank quantity is treated as 1 so the unit-price division below
                    // does not divide by zero.
                    if (Qty1 == "0" || Qty1 == "0.00" || Qty1 == "")
                    {
                        Qty1 = "1";
                    }
                    // Unit price is fee divided by quantity in decimal, e.g. fee "30.00" and
                    // quantity "3" give "10.00". A fee that is not numeric makes Convert.ToDecimal
                    // throw.
                    string UnitPrice1 = Convert.ToString(Convert.ToDecimal(Fee1) / Convert.ToDecimal(Qty1));
                    // The item number, bill ID, class, code and execution department ID cells are
                    // hidden; the visible cells are name, specification, unit, fee, price,
                    // department name, quantity and unit price.
                    BillItemInfo = BillItemInfo + "<tr align='center'><td style=\"display:none\">" + ExamItemNo1 + "</td><td style=\"display:none\">" + ID1
                                + "</td><td style='display: none'>" + ClinicClass1 + "</td><td style='display: none'>" + ClinicCode1
                                + "</td><td >" + ClinicName1 + "</td><td>" + Specification1 + "</td><td>" + Unit1
                                + "</td><td>" + Fee1 + "</td><td>" + Price1 + "</td><td style='display: none'>" + ExecDeptID1
                                + "</td><td>" + ExecDeptName1 + "</td><td>" + Qty1 + "</td><td>" + UnitPrice1 + "</td></tr>";

                }
            }
        }

        /// <summary>
        /// Session access is requested in read mode so the WorkerID check works; without a
        /// logged-in worker it returns null instead of querying.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetPatDetailInfo(string PatientID, string strHospitalID)
        {
            if (HttpContext.Current.Session == null || HttpContext.Current.Session["WorkerID"] == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetPatDetailInfo(PatientID, strHospitalID);
        }
        /// <summary>
        /// Same login gate as GetPatDetailInfo, returning null when the session or WorkerID is
        /// missing.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetExamLisPatInfo(string PatientID, string strHospitalID)
        {
            if (HttpContext.Current.Session == null || HttpContext.Current.Session["WorkerID"] == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetExamLisPatInfo(PatientID, strHospitalID);
        }
        #region 检查申请保存功能块
        /// 保存开始，1、保存申请单 2、保存费用明细 3、保存报告单 4、保存医嘱 5、保存检验报告单 6、调用计费
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // These stay empty unless filled below: the interface record only when
            // hidInterfaceData has content, the fee data only when both a fee header and at least
            // one bill line exist.
            string strInterfaceData = "";
            string strInsertFeeData = "";
            //取得检查申请的序号
            if (hidFlag.Value != "2")
            {
                // A new request number is drawn before any string is built. An edit keeps ExamNo
                // as Page_Load set it on this postback, which is the query-string value.
                MaxExamNo();
            }
            string strName = txtName.Text.Trim();
            string strSex = ddl_Sex.SelectedValue.Trim();
            string strBirthday = txtBirthday.Text.Trim();
            string strFeeType = ddlFeeType.SelectedValue.Trim();
            string strClinicSYMP = txtClinicSYMP.Text.Trim();
            string strPHYSSIGN = txtPHYSSIGN.Text.Trim();
            string strRELEVANTLis = txtRELEVANTLis.Text.Trim();
            string strRELEVANTDiag = txtRELEVANTDiag.Text.Trim();
            string strDiagnose = txt_Diagnose.Text;
            string strExamClass = hidExamClass.Value;
            // The sub class list is comma-separated, but the request record is comma-delimited
            // too, so its commas become '$', e.g. "a,b" becomes "a$b".
            string strExamSubClass = hidExamSubClass.Value.Replace(',', '$');
            // Priority is "1" only when the query Flag is "1", read from the URL rather than from
            // hidFlag.
            string strPriorityFlag = (Request.QueryString["Flag"] != null && Request.QueryString["Flag"].ToString() == "1") ? "1" : "0";
            string strPerformdept = ddlPerformDept.SelectedValue;
            // ListControl.Text returns the selected value, so this holds the source code rather
            // than its display text.
            string strPatientSource = ddlPatientSource.Text.Trim();
            string strOrganizationName = txtOrganizationName.Text.Trim();
            string strReqDate = txtReqDate.Text.Trim();
            string strReqDeptID = hidReqDeptID.Value;
            string strReqDoctor = hidReqDoctor.Value.Trim();
            string strReqMemo = txtReqMemo.Text.Trim();
            if (txtClinicReport.Text.Trim() != "")
            {
                // Builds "病史：<history>； <memo>", the format GetInfo_Single splits when the request
                // is reopened.
                strReqMemo = "病史：" + txtClinicReport.Text
                                + "； " + strReqMemo;
            }
            string strGatherDate = strReqDate;
            string strExamDevice = ddlExamDevice.Text.Trim();
            string strAllCost = txtAllCost.Text.Trim();
            string strAllFee = txtAllFee.Text.Trim();
            string strPatientID = txtPatientID.Text.Trim();
            string strAdmissionID = hid_AdmissionID.Value;
            string strExamPatientID = "";
            // A blank admission becomes "0", which marks the outpatient path for the visit number,
            // recipe number and prepayment checks below.
            if (strAdmissionID == "")
            {
                strAdmissionID = "0";
            }
            // A request for another hospital drops the admission and patient ID, so the next check
            // generates a separate exam patient ID.
            if (hid_SesID.Value != hid_HospitalID.Value)
            {
                strAdmissionID = "0";
                strPatientID = "";
            }
            // An exam patient ID is generated only when there is no patient ID; otherwise it stays
            // blank.
            if (strPatientID == "")
            {
                strExamPatientID = GetExamLisPatID(strHospitalID);
            }
            string strVisitNo = txtVisitNo.Text.Trim();
            string strRecipeNo1 = "0";
            // For non-admitted patients a visit number of "+", "" or the full-width "＋" is
            // replaced by a new one, and a recipe number is then looked up for that visit.
            if (strAdmissionID == "0")
            {
                if (strVisitNo == "+" || strVisitNo == "" || strVisitNo == "＋")
                {
                    strVisitNo = GetVisitNo(strHospitalID);
                }
                strRecipeNo1 = BLL.Exam.Exam_Report.GetMaxRecipeNo(strVisitNo, strHospitalID);
            }
            string strOrderNo = "0";
            string strDoseOnceQty = "1";
            // Inpatient iDOCT or Cpath requests get the next order number, e.g. a stored maximum
            // of "5" gives "6". int.Parse throws if the maximum is not numeric.
            if (hidMode.Value == "iDOCT" || hidMode.Value == "Cpath")
            {
                if (strAdmissionID != "0" && strAdmissionID != "")
                {
                    strOrderNo = Convert.ToString(int.Parse(GetMaxOrderNO(strPatientID, strAdmissionID,strHospitalID)) + 1);
                }
            }

            // An edit reuses the order number stored with the request, which is "" when not
            // exactly one row is found.
            if (hidFlag.Value == "2")
            {
                strOrderNo = GetOrderNo(ExamNo, strHospitalID);
            }
            // Apply flag: "2" for Flag 3, "1" for other flags, and "0" for Flag 1 or 2 in iDOCT or
            // Cpath mode.
            string strApplyFlag = (hidFlag.Value == "3") ? "2" : "1";
            if (hidFlag.Value == "1" || hidFlag.Value == "2")
            {
                if (hidMode.Value == "iDOCT" || hidMode.Value == "Cpath")
                {
                    strApplyFlag = "0";
                }
            }
            string strIssuedFlag = "0";
            string strApplySaveFlag = hidApplySaveFlag.Value;
            string strItemData = hidExamItem.Value;//检查项目
            string strBillItemData = hidExamBillItem.Value;//费用项目
            // Thirty-three values joined by commas. The receiver reads them by position, so the
            // order here must match it field for field.
            string strInsertExamApply = ExamNo + "," + strName + "," + strSex + ","
                        + strBirthday + "," + strFeeType + "," + strClinicSYMP + ","
                        + strPHYSSIGN + "," + strRELEVANTLis + "," + strRELEVANTDiag + ","
                        + strDiagnose + "," + strExamClass + "," + strExamSubClass + ","
                        + strPriorityFlag + "," + strPerformdept + "," + strPatientSource + ","
                        + strOrganizationName + "," + strReqDate + "," + strReqDeptID + ","
                        + strReqDoctor + "," + strReqMemo + "," + strGatherDate + ","
                        + strExamDevice + "," + strAllCost + "," + strAllFee + ","
                        + strPatientID + "," + strExamPatientID + "," + strAdmissionID + ","
                        + strVisitNo + "," + strOrderNo + "," + strDoseOnceQty + ","
                        + strApplyFlag + "," + strIssuedFlag + "," + strRecipeNo1;
            // Twenty-four patient slots default to "" so the strings below can be built even when
            // the client sent no patient data.
            string[] arrPatInfo = new string[24];
            for (int n = 0; n < arrPatInfo.Length; n++)
            {
                arrPatInfo[n] = "";
            }
            //取得病人信息
            if (hidData.Value != "")
            {
                // hidData is split on '|' and must hold at least twenty-four parts when not empty,
                // or the copy loop throws.
                string[] arrData = hidData.Value.Split('|');
                for (int n = 0; n < arrPatInfo.Length; n++)
                {
                    // The next string uses these slots out of index order (9 and 10 before 8, 21
                    // before 19), so the slot meanings are fixed by the client that fills hidData.
                    arrPatInfo[n] = arrData[n].ToString();
                }
            }
            //插入HIS检查检验

            string strInsertExamLis = strExamPatientID + "," + strPatientID + ","
                + arrPatInfo[0] + "," + arrPatInfo[1] + ","
                + strName + "," + arrPatInfo[2] + "," + strSex + ","
                + strBirthday + "," + arrPatInfo[3] + "," + arrPatInfo[4] + "," + arrPatInfo[5] + ","
                + arrPatInfo[6] + "," + arrPatInfo[7] + "," + arrPatInfo[9] + "," + arrPatInfo[10] + ","
                + arrPatInfo[8] + "," + arrPatInfo[11] + "," + strFeeType + ","
                + arrPatInfo[12] + "," + arrPatInfo[13] + "," + arrPatInfo[14] + "," + arrPatInfo[15] + ","
                + arrPatInfo[16] + "," + arrPatInfo[17] + "," + arrPatInfo[18] + "," + arrPatInfo[21] + ","
                + arrPatInfo[19] + "," + arrPatInfo[20] + "," + arrPatInfo[22] + "," + arrPatInfo[23] + ","
                + DateTime.Now.ToString() + "," + WorkerID;
            // The order string stays empty unless this is an inpatient request in iDOCT or Cpath
            // mode.
            string strInsertExamOrDo = "";

            if (hidMode.Value == "iDOCT" || hidMode.Value == "Cpath")
            {
                if (strAdmissionID != "0" && strAdmissionID != "")
                {
                    //检查申请医嘱数据
                    string strItemSortOrders = hidExamItemFirst.Value;
                    // Patient, admission, order number and dose, then fixed values with "D" and
                    // the first item sort order, the current time, the session department and
                    // worker, further constants, the session hospital and ExecID.
                    strInsertExamOrDo = strPatientID + "," + strAdmissionID
                        + "," + strOrderNo + "," + strDoseOnceQty + ",0," + "D" + "," + strItemSortOrders + ",1,"
                        + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "," + DeptID + "," + WorkerID + ",1,2,1,0,"
                        + hid_SesID.Value + "," + ExecID;
                }
            }
            // The interface record is built only when client script has filled hidInterfaceData;
            // its pipe-split parts 0, 2, 3, 4 and 5 are used, so it needs at least six parts.
            if (hidInterfaceData.Value != "")
            {
                // "男" maps to M, "女" to F, and any other value to O.
                string strGender1 = "O";
                if (ddl_Sex.SelectedValue == "男")
                {
                    strGender1 = "M";
                }
                else if (ddl_Sex.SelectedValue == "女")
                {
                    strGender1 = "F";
                }
                string strAbo = "";
                // Patient slot 7 "+" or "-" becomes "Rh+" or "Rh-"; any other value leaves it
                // blank.
                if (arrPatInfo[7] == "+")
                {
                    strAbo = "Rh+";
                }
                else if (arrPatInfo[7] == "-")
                {
                    strAbo = "Rh-";
                }
                // "已婚" gives T, blank stays blank, and anything else gives F, so the initial value
                // is always overwritten.
                string strMarriage = "否";
                if (arrPatInfo[8] == "已婚")
                {
                    strMarriage = "T";
                }
                else if (arrPatInfo[8] == "")
                {
                    strMarriage = "";
                }
                else
                {
                    strMarriage = "F";
                }
                // Here the sub class commas become '+', unlike the '$' used in the request record.
                string strExamClassCode = hidExamSubClass.Value.Replace(',', '+');
                string PatientFrom = "0";
                // Only patient source "4" is sent as "1"; every other source is sent as "0".
                if (ddlPatientSource.SelectedValue == "4")
                {
                    PatientFrom = "1";
                }
                // A new apply ID is drawn on each save that builds an interface record.
                string strID = AjaxApplyID(strHospitalID);
                string[] diag = hidInterfaceData.Value.Split('|');
                // Repeats the Page_Load rule for Flag 1 so the status reaches the record even
                // though the first load reset it to "0".
                if (hidFlag.Value == "1")
                {
                    if (hidMode.Value == "iDOCT" || hidMode.Value == "Cpath")
                    {
                        MedicalStaust = "9";
                    }
                }
                // Pipe-delimited record in a fixed order, with several empty slots ("||") and
                // constants in between. Each empty slot and constant has to stay in place, or the
                // fields after it shift.
                strInterfaceData = strID + "|" + ExamNo + "|" + diag[0] + "|" + diag[2] + "|" + diag[3] + "|" + txtReqDate.Text
                                    + "|" + txtPatientID.Text + "|" + arrPatInfo[1] + "|" + txtName.Text + "|" + arrPatInfo[2] + "|" + strGender1
                                    + "|" + txtBirthday.Text + "||" + arrPatInfo[6] + "|" + strAbo + "|" + arrPatInfo[15] + "|" + arrPatInfo[16]
                                    + "|" + arrPatInfo[21] + "|" + arrPatInfo[13] + "|" + arrPatInfo[14] + "|" + arrPatInfo[5] + "|" + strMarriage + "|" + arrPatInfo[10]
                                    + "||" + txtClinicReport.Text + "|" + txt_Diagnose.Text + "|" + arrPatInfo[20] + "|" + txtBedNo.Text + "|" + hid_AdmissionID.Value + "|0|"
                                    + diag[4] + "|" + diag[5] + "|" + strExamClassCode + "|" + ddlExamDevice.SelectedValue + "|||0|" + txtAllFee.Text + "|" + PatientFrom
                                    + "|0000000000|" + MedicalStaust + "||" + txtReqDate.Text + "|" + txtReqMemo.Text
                                    + "|" + strHospitalID;
            }
            //插入收费接口（一定存在）
            string strPrePayFlag = "NO";
            // Fee header, ending in "@", and the concatenated bill lines; joined into
            // strInsertFeeData only if both are non-empty.
            string strInsertExamApplyNewFee = "";
            // Each bill line added later starts with a comma and ends with '|'.
            string strInsertPrebill = "";

            //如果是门诊患者且可以预交金扣款
            if (hidPrePayFlag.Value == "1" && strAdmissionID == "0" && strPatientID != "")
            {
                //判断病人是否存在预交款，如有则调用
                double feeLeft = BLL.Admin.CommonManage.GetFeeTypeLeft(strPatientID, strAdmissionID, hid_SesID.Value);
                // Prepayment is used only when the balance strictly exceeds the fee: 120 − 100 =
                // 20 gives YES, 100 − 100 = 0 gives NO. A blank fee text makes double.Parse throw.
                if ((feeLeft - double.Parse(txtAllFee.Text.Trim())) > 0)
                {
                    strPrePayFlag = "YES";
                }
            }

            // Header fields end with the prepayment flag, fixed values 31 and 1, and "@" marking
            // where the bill lines start.
            strInsertExamApplyNewFee = ExamNo + "," + strIssuedFlag + "," + strPatientID + "," + strAdmissionID + ","
                                    + strReqDeptID + "," + strReqDoctor + "," + WorkerID + "," + strHospitalID + "," +
                                    strVisitNo + "," + strRecipeNo1 + "," + txtName.Text + "," + strSex + "," + strFeeType + ","
                                    + strPrePayFlag + ",31,1@";

            // The bill data ends with '|', so the split leaves an empty last part; the loop stops
            // before it. Example: "a|b|" gives three parts and two iterations.
            string[] ssBillItem = strBillItemData.Split('|');
            for (int i = 0; i < ssBillItem.Length - 1; i++)
            {
                string strBillItemData1 = ssBillItem[i].ToString();
                // Each bill record must have at least eleven comma-separated fields, in the order
                // read below.
                string[] ssBillItemDEtail = strBillItemData1.Split(',');
                string ItemSortNo1 = ssBillItemDEtail[0].ToString();
                string BillItemID1 = ssBillItemDEtail[1].ToString();
                string BillType1 = ssBillItemDEtail[2].ToString();
                string ItemCode1 = ssBillItemDEtail[3].ToString();
                string ItemName1 = ssBillItemDEtail[4].ToString();
                string Specification1 = ssBillItemDEtail[5].ToString();
                string Unit1 = ssBillItemDEtail[6].ToString();
                string Cost1 = ssBillItemDEtail[7].ToString();
                string Price1 = ssBillItemDEtail[8].ToString();
                string ExecDeptID1 = ssBillItemDEtail[9].ToString();
                string ExecDeptName1 = ssBillItemDEtail[10].ToString();
                // Looks up the invoice class for the item; "07" is used when none is found.
                string MainClass = GetoutpInvoiceClass(strHospitalID, BillType1, ItemCode1, Specification1, Unit1);
                // Example: one line gives
                // ",1,ID,class,code,name,spec,unit,cost,price,dept,deptName,07|", appended after
                // the header's "@".
                strInsertPrebill = strInsertPrebill + "," + ItemSortNo1 + "," + BillItemID1
                                                    + "," + BillType1 + "," + ItemCode1 + ","
                                                    + ItemName1 + "," + Specification1 + "," + Unit1
                                                    + "," + Cost1 + "," + Price1 + "," + ExecDeptID1
                                                    + "," + ExecDeptName1 + "," + MainClass + "|";
            }

            // Without bill lines no fee data is sent, even though the header is always built.
            if (strInsertExamApplyNewFee != "" && strInsertPrebill != "")
            {
                strInsertFeeData = strInsertExamApplyNewFee + strInsertPrebill;
            }

            string notes = "";
            //插入his2临床执行表
            if (hidMode.Value == "Cpath")
            {
                // Only Cpath saves pass execution notes: ExecID, worker, and a fixed status and
                // message, separated by pipes.
                notes = ExecID + "|" + WorkerID +"|已执行|开立检查申请成功。";
            }
            //插入申请单
            try
            {
                // The request, items, bill items, patient record, order, interface record and fee
                // data all go to this one call, which reports success or failure as a bool.
                if (BLL.Exam.Exam_base.Exam_Insert(ExamNo, strInsertExamApply, strItemData,
                    strBillItemData, strInsertExamLis, strInsertExamOrDo, strInterfaceData,
                    WorkerID, strHospitalID, hidFlag.Value, hidsParameter.Value, strInsertFeeData, strApplySaveFlag,
                    hidMode.Value, notes))
                {
                    Response.Write("<script>alert('保存成功！');</script>");

                    //是否打印检查申请单
                    Hashtable MypatientParameter = new Hashtable();
                    MypatientParameter = BLL.Admin.Parameter.getParameterInfo("+", "", hid_SesID.Value);
                    // A missing print parameter or the value "1" opens the print page in a modal
                    // dialog after saving.
                    if (MypatientParameter["检查检验申请单是否打印"] == null || (MypatientParameter["检查检验申请单是否打印"] != null && MypatientParameter["检查检验申请单是否打印"].ToString() == "1"))
                    {
                        // ExamNo and the hospital are JavaScript-encoded so they fit inside the
                        // quoted script string.
                        Response.Write("<script>var url = encodeURI('Exam_Apply_Print.aspx?ExamNo=" + HttpUtility.JavaScriptStringEncode(ExamNo) + "&HospitalID=" + HttpUtility.JavaScriptStringEncode(strHospitalID) + "');");
                        Response.Write("var strFeatures = 'dialogWidth=850px;dialogHeight=650px;center=yes;middle=yes ;help=no;status=no;scroll=no';");
                        Response.Write("showModalDialog(url, window, strFeatures);</script>");
                    }

                    // Window closing after a save: oDOCT and ExamDept edits return "1", Cpath
                    // calls closeWindow(), and every other case returns "0". The same
                    // startup-script key is used in each branch.
                    if ((hidMode.Value == "oDOCT" || hidMode.Value == "ExamDept") && hidFlag.Value == "2")
                    {
                        ClearData();
                        string rt1 = "<script>window.returnValue='1';window.close();</script>";
                        this.Page.RegisterStartupScript("跳转", rt1);

                    }
                    else if (hidMode.Value == "Cpath")
                    {
                        string rt2 = "<script>closeWindow();</script>";
                        this.Page.RegisterStartupScript("跳转", rt2);
                    }
                    else
                    {
                        ClearData();
                        string rt = "<script>window.returnValue='0';window.close();</script>";
                        this.Page.RegisterStartupScript("跳转", rt);
                    }
                }
                else
                {
                    // A false result only shows an alert; the form keeps its values for another
                    // attempt.
                    Response.Write("<script>alert('保存失败！')</script>");
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while saving, including parse failures in the steps above,
                // goes to the error page with its message.
                ErrorManager uu = new ErrorManager();
                uu.GoToErrorPage(1, ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Draws a new ApplyID for the hospital. It is private and has no AjaxMethod attribute, so
        /// only btnSave_Click calls it.
        /// </summary>
        private string AjaxApplyID(string strHospitalID)
        {
            return BLL.BLL.GetTempID("ApplyID", strHospitalID);
        }
        /// <summary>
        /// Returns the mapped hospital value only when exactly one row is found; zero or several
        /// rows return "no".
        /// </summary>
        [AjaxMethod]
        public string AjaxSendHospital(string strHospitalID)
        {
            DataTable dtPacsHospital = BLL.Exam.Exam_Report.GetSendHospital(strHospitalID);

            if (dtPacsHospital.Rows.Count == 1)
            {
                return dtPacsHospital.Rows[0]["hospitalidpacs"].ToString();
            }
            else
            {
                return "no";
            }

        }
        /// <summary>
        /// Returns the mapped department value for exactly one row, otherwise "no".
        /// </summary>
        [AjaxMethod]
        public string AjaxSendDept(string strReqDeptID, string strHospitalID)
        {
            DataTable dtPacsDept = BLL.Exam.Exam_Report.GetSendDept(strReqDeptID, strHospitalID);
            if (dtPacsDept.Rows.Count == 1)
            {
                return dtPacsDept.Rows[0]["DeptIDPacs"].ToString();
            }
            else
            {
                return "no";
            }
        }
        /// <summary>
        /// Returns the mapped doctor name for exactly one row, otherwise "no".
        /// </summary>
        [AjaxMethod]
        public string AjaxSendDoc(string strReqDocID, string strHospitalID)
        {
            DataTable dtPacsDoc = BLL.Exam.Exam_Report.GetSendDoc(strReqDocID, strHospitalID);
            if (dtPacsDoc.Rows.Count == 1)
            {
                return dtPacsDoc.Rows[0]["NamePacs"].ToString();
            }
            else
            {
                return "no";
            }
        }

        //检查类别
        [AjaxMethod]
        public string InterfaceExamClass(string strExamClass, string strHospitalID)
        {
            // Returns the Modality value for exactly one row; zero or several rows return "error".
            DataTable dtInterface = BLL.Exam.Exam_Report.GetInterfaceExamClass(strExamClass, strHospitalID);
            if (dtInterface.Rows.Count == 1)
            {
                return dtInterface.Rows[0]["Modality"].ToString();
            }
            else
            {
                return "error";
            }
        }

        /// <summary>
        /// Looks up the apply-save flag for a class and sub class, returning "error" unless exactly
        /// one row matches.
        /// </summary>
        [AjaxMethod]
        public string AjaxApplySaveFlag(string strExamClass,string strExamSubClass, string strHospitalID)
        {
            DataTable dtExamClass = BLL.Exam.Exam_Report.GetApplySaveFlag(strExamClass,strExamSubClass, strHospitalID);
            if (dtExamClass.Rows.Count == 1)
            {
                return dtExamClass.Rows[0]["ApplySaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }
        //检查模式
        [AjaxMethod]
        public string AjaxReportSaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            // Looks up the report-save flag for a class and sub class, returning "error" unless
            // exactly one row matches.
            DataTable dtMode = BLL.Exam.Exam_Report.GetReportSaveFlag(strExamClass,strExamSubClass, strHospitalID);
            if (dtMode.Rows.Count == 1)
            {
                return dtMode.Rows[0]["ReportSaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }
        /// <summary>
        /// Draws a new ExamLisPatID; btnSave_Click uses it only when the patient ID is blank.
        /// </summary>
        private string GetExamLisPatID(string strHospitalID)
        {
            return BLL.BLL.GetTempID("ExamLisPatID", strHospitalID);
        }

        /// <summary>
        /// Returns the stored order number of a request, or "" when not exactly one row is found.
        /// </summary>
        public string GetOrderNo(string ExamNo, string strHospitalID)
        {
            DataTable dt = new DataTable();
            string str = "";
            dt = BLL.Exam.Exam_base.GetOrderNo(ExamNo, strHospitalID);
            if (dt.Rows.Count == 1)
            {
                str = dt.Rows[0]["OrderNo"].ToString();
            }
            else
            {
                str = "";
            }
            return str;
        }


        /// <summary>
        /// Returns the highest order number for the admission as text; btnSave_Click parses it and
        /// adds one.
        /// </summary>
        public string GetMaxOrderNO(string strPatientID, string strAdmissionID, string strHospitalID)
        {
            return BLL.Exam.Exam_Report.GetMaxOrderNo(strPatientID, strAdmissionID, strHospitalID, "No");

        }

        #region 取检查申请的序号
        /// <summary>
        /// Replaces the ExamNo field with a newly drawn number for the hospital in strHospitalID.
        /// </summary>
        protected void MaxExamNo()
        {
            ExamNo = BLL.BLL.GetTempID("ExamNo", strHospitalID);
        }
        #endregion

        #region 查询项目编码对应的价格

        /// <summary>
        /// Finds prices for class 'D' items by code and hospital. A price is current when now is on
        /// or after StartDate and before StopDate; a null StopDate becomes a fixed far-off date,
        /// and a StopDate before a fixed early cutoff also counts as open-ended.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable Get_PriceInfo(string ClinicCode, string strHospitalID)
        {
            ArrayList alist = new ArrayList();
            alist.Add("((GETDATE() >= a.StartDate) AND (GETDATE() < ISNULL(a.StopDate, '2088-8-8')) OR (GETDATE() >= a.StartDate) AND (a.StopDate < '2000-1-1'))");
            alist.Add("b.ClinicClass='D'");
            alist.Add("b.ClinicCode='" + SqlEscape(ClinicCode) + "'");
            alist.Add("a.HospitalID='" + SqlEscape(strHospitalID) + "'");
            return BLL.Exam.Exam_base.GetPriceInfo(alist);
        }
        #endregion

        #region 根据费别查询项目编码对应的价格

        /// <summary>
        /// Returns "1" when the fee type has no row, otherwise "numerator,denominator", e.g.
        /// "8,10". Client code has to handle both shapes.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string GetPriceDetail(string FeeType, string strHospitalID)
        {
            string priceratio = "1";//价格的比例值，默认是1

            DataTable dtPriceRatio = BLL.Exam.Exam_Report.GetFeeTypeInfo(FeeType, strHospitalID);

            if (dtPriceRatio != null && dtPriceRatio.Rows.Count > 0)
            {
                string priceNum = dtPriceRatio.Rows[0]["PriceNumerator"].ToString();
                string priceDen = dtPriceRatio.Rows[0]["PriceDenominator"].ToString();

                priceratio = priceNum + "," + priceDen;
            }

            return priceratio;
        }
        #endregion

        #region 绑定费类别

        /// <summary>
        /// Binds fee types with the same text and value, then copies each row's PriceFlag onto the
        /// item of the same index. The indexes line up because no placeholder is inserted.
        /// </summary>
        protected void BindG_B_Fee_Type(string strHospitalID)
        {
            DataTable dtFee = BLL.Exam.Exam_Report.GetFeeTypeInur(strHospitalID);
            ddlFeeType.DataSource = dtFee;
            ddlFeeType.DataTextField = "FeeType";
            ddlFeeType.DataValueField = "FeeType";
            ddlFeeType.DataBind();
            ddlFeeType.SelectedIndex = 0;
            for (int i = 0; i < dtFee.Rows.Count; i++)
            {
                ddlFeeType.Items[i].Attributes.Add("PriceFlag", dtFee.Rows[i]["PriceFlag"].ToString());
            }

        }
        #endregion

        #region 绑定检查类别
        /// <summary>
        /// Rebuilds the exam class list on every request. Each item gets DeptCode and DeptName
        /// attributes, and ListItem attributes are not kept in view state, so rebuilding keeps them
        /// in the rendered options on postbacks too.
        /// </summary>
        protected void Bind_GBExamLisClass()
        {

            ddlExamClass.Items.Clear();

            ArrayList talist1 = new ArrayList();
            talist1.Add("HospitalID='" + SqlEscape(strHospitalID) + "'");
            // Here the flag is compared as the quoted text '0', while the instrument query below
            // compares the number 0.
            talist1.Add("ExamLisFlag = '0'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExamLisClass(talist1);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ListItem item1 = new ListItem(dt.Rows[i]["ExamClass"].ToString(), dt.Rows[i]["ExamClass"].ToString());
                    // A trailing comma is added so the split always ends with an empty part, which
                    // the loop skips; a blank DeptCode leaves just ",".
                    string strDeptCode = dt.Rows[i]["DeptCode"].ToString().Trim() + ",";

                    if (strDeptCode != ",")
                    {
                        string strCode = "";
                        string strName = "";
                        string[] da = strDeptCode.Split(',');

                        // Keeps only departments whose name lookup returns text. Example: "3,5"
                        // where 5 has no name gives DeptCode "3," and DeptName "<name of 3>,".
                        for (int k = 0; k < da.Length - 1; k++)
                        {
                            string str1 = BLL.Exam.Exam_Report.GetDeptNameNameByDeptID(da[k], strHospitalID);
                            if (str1 != "")
                            {
                                strCode = strCode + da[k] + ",";
                                strName = strName + str1 + ",";
                            }

                        }

                        item1.Attributes.Add("DeptCode", strCode);
                        item1.Attributes.Add("DeptName", strName);

                    }
                    else
                    {
                        // With no department codes, only an empty DeptCode attribute is added and
                        // no DeptName.
                        item1.Attributes.Add("DeptCode", "");
                    }

                    ddlExamClass.Items.Add(item1);

                }
                // The blank placeholder is inserted only when classes exist, so an empty result
                // leaves the list empty.
                ddlExamClass.Items.Insert(0, new ListItem("请选择", ""));

            }

        }

        /// <summary>
        /// Client-side lookup of the sub classes of one exam class within one hospital.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable Bind_GBExam_SubClass(string ExamClass, string strHospitalID)
        {

            ArrayList talist1 = new ArrayList();
            talist1.Add("ExamClass='" + SqlEscape(ExamClass) + "'");
            talist1.Add("HospitalID='" + SqlEscape(strHospitalID) + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExam_SubClass(talist1);

            return dt;
        }
        #endregion

        #region 绑定检查使用仪器

        /// <summary>
        /// Binds the instruments of the current hospital by name and adds a blank placeholder;
        /// nothing is bound when there are no rows.
        /// </summary>
        protected void Bind_GBExamLisInstrument()
        {

            ArrayList talist1 = new ArrayList();
            talist1.Add("HospitalID='" + SqlEscape(strHospitalID) + "'");
            talist1.Add("ExamLisFlag = 0");

            DataTable dt = BLL.Exam.Exam_base.Get_GBExamLisInstrument(talist1);
            if (dt != null && dt.Rows.Count > 0)
            {
                ddlExamDevice.DataSource = dt;
                ddlExamDevice.DataTextField = "InstrumentName";
                ddlExamDevice.DataValueField = "InstrumentName";
                ddlExamDevice.DataBind();
                ddlExamDevice.Items.Insert(0, new ListItem("请选择", ""));
            }

        }
        #endregion

        #region 绑定申请医生

        /// <summary>
        /// Binds the doctors (job 'ys') of a department within the session hospital. The first
        /// table of the DataSet is used, and with no rows the previous list is left in place.
        /// </summary>
        protected void BindDocotr(string DeptID)
        {
            ArrayList alPerson = new ArrayList();
            alPerson.Add("DeptIDServe='" + SqlEscape(DeptID) + "'");
            alPerson.Add("HospitalID='" + SqlEscape(hid_SesID.Value) + "'");
            alPerson.Add("job='ys'");

            DataSet dsPerson = BLL.Exam.Exam_Report.GetPersonInfo(alPerson);

            DataTable dtPersonInfo = dsPerson.Tables[0];

            if (dtPersonInfo != null && dtPersonInfo.Rows.Count > 0)
            {
                ddlReqDoctor.Items.Clear();
                ddlReqDoctor.DataSource = dtPersonInfo;
                ddlReqDoctor.DataTextField = "Name";
                ddlReqDoctor.DataValueField = "WorkerID";
                ddlReqDoctor.DataBind();
                ddlReqDoctor.Items.Insert(0, new ListItem("请选择", ""));
            }

        }
        #endregion

        #region 病人身份证信息

        [AjaxPro.AjaxMethod]
        public DataTable GetPatientBirthDate(string strPatientID, string strHospitalID)
        {
            DataTable dtBirthDate = new DataTable();
            dtBirthDate = BLL.Exam.Exam_Report.GetPatientBirthDate(strPatientID, strHospitalID);
            return dtBirthDate;
        }
        #endregion

        #region 取当前入院病人的信息
        [AjaxPro.AjaxMethod]
        public DataTable GetAdmissionInfoInfo(string strPatientID, string strHospitalID)
        {

            DataTable dtAdmissionInfo = new DataTable();
            dtAdmissionInfo = BLL.Exam.Exam_Report.GetAdmissionInfoInfo(strPatientID, strHospitalID);
            return dtAdmissionInfo;
        }
        #endregion 

        #region 清空页面数据

        /// <summary>
        /// Resets the totals to "0.00" and the exam class to the first entry before the window is
        /// closed.
        /// </summary>
        public void ClearData()
        {

            txtAllCost.Text = "0.00";
            txtAllFee.Text = "0.00";
            ddlExamClass.SelectedIndex = 0;

        }
        #endregion

        //取门诊处方流水号
        private string GetMaxRecipeNo(string strVisitNo, string strHospitalID)
        {
            return AdminBLL.Lab.Lab_Report.GetMaxRecipeNo(strVisitNo, strHospitalID);
        }

        /// <summary>
        /// 取得新的就诊号
        /// </summary>
        /// <param name="strHospitalID">院区ID</param>
        /// <returns>就诊号</returns>
        private string GetVisitNo(string strHospitalID)
        {

            // btnSave_Click calls this only for non-admitted patients whose visit number is "+",
            // blank or "＋".
            return BLL.BLL.GetTempID("VisitNo", strHospitalID);
        }
        /// <summary>
        /// Returns the first column of the first matching row, or "07" when the lookup finds
        /// nothing.
        /// </summary>
        private string GetoutpInvoiceClass(string strHospitalID, string strClass, string strCode, string strSpecification, string strUnit)
        {
            DataTable dt1 = AdminBLL.Lab.Lab_Report.GetoutpInvoiceClass(strHospitalID, strClass, strCode, strSpecification, strUnit);
            if (dt1.Rows.Count > 0)
            {
                return dt1.Rows[0][0].ToString();
            }
            else
            {
                return "07";
            }
        }

        /// <summary>
        /// 根据申请科室查找申请医生
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable GetReqDoctor(string strReqDeptID, string strHospitalID)
        {
            // Unlike BindDocotr, this lookup has no job filter, takes the hospital as an argument
            // and queries through BLL.Admin.Person.
            ArrayList alist = new ArrayList();
            alist.Add("DeptIDServe='" + SqlEscape(strReqDeptID) + "'");
            alist.Add("HospitalID='" + SqlEscape(strHospitalID) + "'");

            DataSet ds1 = BLL.Admin.Person.GetPersonInfo(alist);
            DataTable dtDoc = ds1.Tables[0];

            return dtDoc;
        }
        #region 取申请项目是否和大小写关联
        /// <summary>
        /// Used both on the first load, to fill hidsParameter, and from client script when the exam
        /// class changes.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string AjaxBillFlag(string ExamClass,string strHospitalID)
        {
            return BLL.Exam.Exam_base.GetItemBillFlag(ExamClass, strHospitalID);
        }
        #endregion

        #region 根据模板获得检查申请项目
        /// <summary>
        /// Returns the items of a named template for an exam class and hospital, as the BLL gives
        /// them.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable GetTempInfo(string TempletName,string ExamClass, string strHospitalID)
        {
            DataTable dtTemp = BLL.Exam.Exam_base.Get_Templet_Item(TempletName, ExamClass, strHospitalID);
            return dtTemp;
        }
        #endregion
    }
}
