/*
 * Code-behind for a dialog that shows and edits one exam report, and gives client script AJAX
 * lookups, ID generators and save calls. Page_Load reads the hospital, worker and department from
 * session. On the first request it fills the dropdowns and a fresh exam number. When an ExamNo
 * query value is present, InitPage then overwrites those defaults with stored apply, report, item
 * and bill data and builds the HTML rows for the two grids. A Mode query value makes the form
 * read-only. The AjaxPro methods are separate entry points that mostly pass straight through to
 * the business layer and return tables or marker strings.
 */
using System;
using System.Data;
using System.Collections;
using HisControl;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BLLExam = BLL.Exam;
using BLLAdmin = BLL.Admin;

using AjaxPro;

namespace Web.Exam
{
    public partial class Exam_Report_ModifyDialog : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from session at the start of every Page_Load. The bind helpers and MaxExamNo
        /// depend on them, so they must be set before any of those run.
        /// </summary>
        private string strHospitalID = "", strDeptID = "";

        /// <summary>
        /// HTML table rows built by InitPage, one per exam item and one per bill item. Each request
        /// gets a new page instance, so both start empty and stay empty when no ExamNo is given.
        /// </summary>
        public string strTempRow = "", strBillRow = "";

        /// <summary>
        /// Session keys HospitalID, WorkerID, WorkerName and DeptID are read without a check, so if
        /// any of them is missing the ToString call throws.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            TitleTool1.Add("检查报告修改", "");

            // Registers this class with AjaxPro so client script can call the methods that carry
            // the AjaxMethod attribute.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_ModifyDialog));

            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();

            // The hospital ID is copied into a hidden field so client script can pass it back to
            // the AJAX methods, which take it as a parameter.
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;

            hid_WorkerID.Value = Session["WorkerID"].ToString();
            hid_WorkerName.Value = Session["WorkerName"].ToString();

            strDeptID = Session["DeptID"].ToString();

            // Defaults and list bindings happen only on the first request; on postbacks the
            // controls keep their posted and view-state values.
            if (!IsPostBack)
            {
                txt_ReqDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                txt_ExamDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                txt_ReportDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // The lists are bound before InitPage runs below, because InitPage sets
                // SelectedValue on the fee type, exam class, device, technician and reporter
                // lists, which only works when the matching item already exists.
                BindG_B_Fee_Type();

                Bind_GBExamLisClass();

                Bind_Reporter();

                Bind_GBExamLisInstrument();

                // Puts a newly generated exam number in txt_ExamNo. When an ExamNo query value is
                // present, InitPage replaces it afterwards.
                MaxExamNo();
            }

            // InitPage runs on every request that has an ExamNo, postbacks included, not only on
            // the first load.
            if (Request.QueryString["ExamNo"] != null)
            {
                string strTempExamNo = Request.QueryString["ExamNo"].ToString();
                InitPage(strTempExamNo, strHospitalID);
                // Records whether an existing exam was loaded, so the page can tell the two cases
                // apart.
                hid_Flag.Value = "Apply";
            }
            else
            {
                hid_Flag.Value = "NotApply";
            }

            // Any Mode value, whatever its content, switches to a view-only form and stores a
            // marker in hid_Temp.
            if (Request.QueryString["Mode"] != null)
            {
                hid_Temp.Value = "医生模式";
                // Only direct children of the form are visited, so controls nested inside other
                // server containers keep their editable state. The three passes lock text boxes,
                // dropdowns and checkboxes in turn.
                foreach (Control Ctrl in this.Page.Form.Controls)
                {
                    if (Ctrl is TextBox)
                    {
                        TextBox ControlID = (TextBox)Ctrl;
                        ControlID.ReadOnly = true;
                    }
                }

                foreach (Control Ctrl in this.Page.Form.Controls)
                {
                    if (Ctrl is DropDownList)
                    {
                        DropDownList ControlID = (DropDownList)Ctrl;
                        ControlID.Enabled = false;
                    }
                }

                foreach (Control Ctrl in this.Page.Form.Controls)
                {
                    if (Ctrl is CheckBox)
                    {
                        CheckBox ControlID = (CheckBox)Ctrl;
                        ControlID.Enabled = false;
                    }
                }
            }

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal in the
        /// condition strings below. A null value becomes an empty string.
        /// </summary>
        private static string SqlQuote(string strValue)
        {
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        /// <summary>
        /// Fills the two reporter lists and the two technician lists from the same department
        /// doctor table. Each item shows Name and has WorkerID as its value, and all four lists get
        /// the rows in the same order.
        /// </summary>
        private void Bind_Reporter()
        {
            DataTable dtNew = AdminBLL.Lab.Lab_Report.Get_DeptDoctor(strDeptID, strHospitalID);
            // With a null or empty table the loop is skipped, and each list ends up holding only
            // the placeholder.
            if (dtNew != null && dtNew.Rows.Count > 0)
            {
                for (int i = 0; i < dtNew.Rows.Count; i++)
                {
                    ddl_Reporter1.Items.Insert(ddl_Reporter1.Items.Count, new ListItem(dtNew.Rows[i]["Name"].ToString(), dtNew.Rows[i]["WorkerID"].ToString()));
                    ddl_Reporter2.Items.Insert(ddl_Reporter2.Items.Count, new ListItem(dtNew.Rows[i]["Name"].ToString(), dtNew.Rows[i]["WorkerID"].ToString()));
                    ddl_Technician1.Items.Insert(ddl_Technician1.Items.Count, new ListItem(dtNew.Rows[i]["Name"].ToString(), dtNew.Rows[i]["WorkerID"].ToString()));
                    ddl_Technician2.Items.Insert(ddl_Technician2.Items.Count, new ListItem(dtNew.Rows[i]["Name"].ToString(), dtNew.Rows[i]["WorkerID"].ToString()));

                }
            }
            // The placeholder is inserted at index 0 after the rows are appended, so it appears
            // first and has an empty value.
            ddl_Reporter1.Items.Insert(0, new ListItem("请选择", ""));
            ddl_Reporter2.Items.Insert(0, new ListItem("请选择", ""));
            ddl_Technician1.Items.Insert(0, new ListItem("请选择", ""));
            ddl_Technician2.Items.Insert(0, new ListItem("请选择", ""));
        }

    
        /// <summary>
        /// Loads one exam by number into the form. The patient block and the report block are
        /// filled only when their query returns exactly one row. With zero or several rows those
        /// controls keep the defaults set in Page_Load.
        /// </summary>
        private void InitPage(string strExamNo, string strHospitalID)
        {
            DataTable dtInfo = BLLExam.Exam_Report.GetExamApplyInfo(strExamNo, strHospitalID);
            DataTable dtExamItemInfo = BLLExam.Exam_Report.GetExamItemIndo(strExamNo, strHospitalID);
            DataTable dtReportInfo = BLLExam.Exam_Report.GetExamReportInfo(strExamNo, strHospitalID);
            DataTable dtBillItemInfo = BLLExam.Exam_Report.GetBillItemInfo(strExamNo, strHospitalID);

            if (dtInfo.Rows.Count == 1)
            {

                //患者基本信息
                txt_ExamNo.Text = dtInfo.Rows[0]["ExamNo"].ToString();
                txt_PatientID.Text = dtInfo.Rows[0]["PatientID"].ToString();
                // Identity fields are filled and locked so a loaded exam keeps its patient, visit
                // and exam number. Bed number and price code are locked even though they are not
                // filled here.
                txt_PatientID.ReadOnly = true;
                txt_VisitNo.Text = dtInfo.Rows[0]["VisitNo"].ToString();
                txt_VisitNo.ReadOnly = true;
                txt_ExamNo.Text = dtInfo.Rows[0]["ExamNo"].ToString();
                txt_ExamNo.ReadOnly = true;
                txt_PatientName.Text = dtInfo.Rows[0]["Name"].ToString();
                txt_PatientName.ReadOnly = true;
                ddl_Sex.SelectedValue = dtInfo.Rows[0]["Sex"].ToString();
                ddl_Sex.Enabled = false;
                txt_BedNo.ReadOnly = true;
                txt_ExamPriceCode.ReadOnly = true;
                txt_Birthday.Text = dtInfo.Rows[0]["DateOfBirth"].ToString();
                txt_Birthday.ReadOnly = true;
                ddl_FeeType.SelectedValue = dtInfo.Rows[0]["FeeType"].ToString();
                ddl_FeeType.Enabled = false;
                ddl_ExamClass.SelectedValue = dtInfo.Rows[0]["ExamClass"].ToString();
                ddl_ExamClass.Enabled = false;
                // The stored subclass is inserted as an item whose text and value are both the
                // subclass name, not selected from a bound list. Inserting at 0 places it ahead of
                // anything already in the list.
                ListItem lItemTemp = new ListItem(dtInfo.Rows[0]["ExamSubClass"].ToString(), dtInfo.Rows[0]["ExamSubClass"].ToString());
                ddl_ExamSubClass.Items.Insert(0, lItemTemp);
                ddl_ExamSubClass.Enabled = false;



                txt_PerformDept.Text = dtInfo.Rows[0]["PerformDeptName"].ToString();
                txt_PerformDept.ReadOnly = true;
                // The display name goes to the text box and the department ID goes to a hidden
                // field, so the ID is still available after the text is shown.
                hid_PerformDept.Value = dtInfo.Rows[0]["PerformDept"].ToString();

                txt_ReqDept.Text = dtInfo.Rows[0]["ReqDeptName"].ToString();
                txt_ReqDept.ReadOnly = true;
                hid_ReqDeptID.Value = dtInfo.Rows[0]["ReqDept"].ToString();


                // Looks up the requesting doctor's name by worker ID and inserts it as the first
                // item, with the ID as its value, then disables the list.
                string PerformDoctorName = BLLExam.Exam_Report.GetWorkNameByWorkID(dtInfo.Rows[0]["ReqDoctor"].ToString(), strHospitalID);
                ListItem lMyItem = new ListItem(PerformDoctorName, dtInfo.Rows[0]["ReqDoctor"].ToString());
                ddl_ReqDoctor.Items.Insert(0, lMyItem);
                ddl_ReqDoctor.Enabled = false;
                txt_ReqDate.Text = dtInfo.Rows[0]["ReqDate"].ToString();
                txt_ReqDate.ReadOnly = true;
                ddl_ExamDevice.SelectedValue = dtInfo.Rows[0]["ExamDevice"].ToString();
                txt_ExamDate.Text = dtInfo.Rows[0]["ExamDate"].ToString();
                // An empty ReportDate leaves the current-time default from the first load in
                // place.
                if (dtInfo.Rows[0]["ReportDate"].ToString() != "")
                {
                    txt_ReportDate.Text = dtInfo.Rows[0]["ReportDate"].ToString();
                }
                hid_AdmissionID.Value = dtInfo.Rows[0]["AdmissionID"].ToString();

                // A BillFlag of "1" checks cb_Charge; any other value, empty included, leaves it
                // unchecked.
                if (dtInfo.Rows[0]["BillFlag"].ToString() == "1")
                {
                    cb_Charge.Checked = true;
                }
                else
                {
                    cb_Charge.Checked = false;
                }
                txt_Cost.Text = dtInfo.Rows[0]["Cost"].ToString();
                txt_Fee.Text = dtInfo.Rows[0]["Fee"].ToString();

                // Setting SelectedValue throws when the value is not one of the list's items, for
                // example a worker who is not in this department's doctor list. The empty catch
                // keeps the current selection, so each of the four assignments fails on its own.
                try
                {
                    ddl_Technician1.SelectedValue = dtInfo.Rows[0]["Technician1"].ToString();
                }
                catch
                {
                }
                try
                {
                    ddl_Technician2.SelectedValue = dtInfo.Rows[0]["Technician2"].ToString();
                }
                catch
                {
                }
                try
                {
                    ddl_Reporter1.SelectedValue = dtInfo.Rows[0]["Reporter1"].ToString();
                }
                catch
                {
                }
                try
                {
                    ddl_Reporter2.SelectedValue = dtInfo.Rows[0]["Reporter2"].ToString();
                }
                catch
                {
                }

                // Joins ten apply fields into one string with '@' between them and none at the
                // end, in a fixed order from PatientSource at index 0 to ReqMemo at index 9. For
                // example, ten values a to j give "a@b@c@d@e@f@g@h@i@j". Splitting on '@' gives
                // ten parts only when no value contains '@' itself.
                hid_ApplyInfo.Value = "";
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["PatientSource"].ToString() + "@";   //病人来源
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["OrganizationName"].ToString() + "@"; //送检医院名称
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["ExamPosition"].ToString() + "@";     //检查部位
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["SpecimenDate"].ToString() + "@";
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["ClinicSYMP"].ToString() + "@";         //临床症状
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["PHYSSIGN"].ToString() + "@";           //体征
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["RELEVANTLis"].ToString() + "@";        //相关检查
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["ClinicDiag"].ToString() + "@";         //临床诊断
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["RELEVANTDiag"].ToString() + "@";       //相关诊断
                hid_ApplyInfo.Value = hid_ApplyInfo.Value + dtInfo.Rows[0]["ReqMemo"].ToString();                  //病史摘要

            }

            // Report text fields are filled only when exactly one report row exists.
            if (dtReportInfo.Rows.Count == 1)
            {
                //检查描述,检查结果,诊断意见,备注
                txt_ExamParameter.Text = dtReportInfo.Rows[0]["ExamParameter"].ToString();
                txt_ExamImpression.Text = dtReportInfo.Rows[0]["ExamImpression"].ToString();
                txt_ExamDescription.Text = dtReportInfo.Rows[0]["ExamDescription"].ToString();
                txt_ExamAdvice.Text = dtReportInfo.Rows[0]["ExamAdvice"].ToString();
                txt_ExamReport.Text = dtReportInfo.Rows[0]["ExamReport"].ToString();
                txt_Memo.Text = dtReportInfo.Rows[0]["Memo"].ToString();

                // An AbnormalFlag of "1" checks cb_Masculine; any other value clears it.
                if (dtReportInfo.Rows[0]["AbnormalFlag"].ToString() == "1")
                {
                    cb_Masculine.Checked = true;
                }
                else
                {
                    cb_Masculine.Checked = false;
                }

            }

            // Builds one grid row per exam item. Empty values become a non-breaking space so the
            // cell still takes up space, and other values are HTML-encoded before being placed in
            // the markup.
            for (int i = 0; i < dtExamItemInfo.Rows.Count; i++)
            {
                string ExamItemNo = (dtExamItemInfo.Rows[i]["ExamItemNo"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtExamItemInfo.Rows[i]["ExamItemNo"].ToString());
                string ExamPriceCode = (dtExamItemInfo.Rows[i]["ExamPriceCode"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtExamItemInfo.Rows[i]["ExamPriceCode"].ToString());
                string ExamItem = (dtExamItemInfo.Rows[i]["ExamItem"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtExamItemInfo.Rows[i]["ExamItem"].ToString());
                string cost = (dtExamItemInfo.Rows[i]["cost"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtExamItemInfo.Rows[i]["cost"].ToString());
                string fee = (dtExamItemInfo.Rows[i]["fee"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtExamItemInfo.Rows[i]["fee"].ToString());

                string btn_Delete = "<img id='btn_Delete' src='../Image/Gridbutton/delete.gif'  style='cursor:hand'/>";

                // The second cell holds the price code hidden with display:none, and the last cell
                // wraps a delete image in a label with dir='Deletelab'.
                strTempRow += "<tr align='center'><td>" + ExamItemNo + "</td>"
                           + "<td style='display:none'>" + ExamPriceCode + "</td>"
                           + "<td>" + ExamItem + "</td>"
                           + "<td>" + cost + "</td>"
                           + "<td>" + fee + "</td>"
                           + "<td><label dir='Deletelab'>" + btn_Delete + "</label></td>"
                         + "</tr>";
            }

            // Builds the bill grid rows with the same rule: empty becomes a non-breaking space,
            // anything else is HTML-encoded.
            for (int i = 0; i < dtBillItemInfo.Rows.Count; i++)
            {
                string ExamItemNo = (dtBillItemInfo.Rows[i]["ExamItemNo"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["ExamItemNo"].ToString());
                string FeeItemNo = (dtBillItemInfo.Rows[i]["FeeItemNo"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["FeeItemNo"].ToString());
                string PriceClass = (dtBillItemInfo.Rows[i]["PriceClass"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["PriceClass"].ToString());
                string PriceCode = (dtBillItemInfo.Rows[i]["PriceCode"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["PriceCode"].ToString());
                string PriceName = (dtBillItemInfo.Rows[i]["PriceName"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["PriceName"].ToString());
                string PriceSpec = (dtBillItemInfo.Rows[i]["PriceSpec"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["PriceSpec"].ToString());
                string Unit = (dtBillItemInfo.Rows[i]["Unit"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["Unit"].ToString());
                string Cost = (dtBillItemInfo.Rows[i]["Cost"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["Cost"].ToString());
                string Fee = (dtBillItemInfo.Rows[i]["Fee"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["Fee"].ToString());
                string PerformDept = (dtBillItemInfo.Rows[i]["PerformDept"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["PerformDept"].ToString());
                string Amount = (dtBillItemInfo.Rows[i]["Amount"].ToString() == "") ? "&nbsp;" : HttpUtility.HtmlEncode(dtBillItemInfo.Rows[i]["Amount"].ToString());

                strBillRow += "<tr align='center'><td>" + ExamItemNo + "</td>"
                           + "<td>" + FeeItemNo + "</td>"
                           + "<td>" + PriceClass + "</td>"
                           + "<td>" + PriceCode + "</td>"
                           + "<td>" + PriceName + "</td>"
                           + "<td>" + PriceSpec + "</td>"
                           + "<td>" + Unit + "</td>"
                           + "<td>" + Cost + "</td>"
                           + "<td>" + Fee + "</td>"
                           + "<td>" + PerformDept + "</td>"
                           + "<td>" + PerformDept + "</td>"
                           + "<td>" + Amount + "</td>"
                         + "</tr>";
            }
        }

        //ajax
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetPatientBirthDate(string strPatientID, string strHospitalID)
        {
            // Returns null when the hospital ID passed in does not match the hospital in the
            // caller's session, so the patient query runs only for the session's own hospital.
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return BLLExam.Exam_Report.GetPatientBirthDate(strPatientID, strHospitalID);
        }
        [AjaxPro.AjaxMethod]
        public string AjaxMaxExamNo(string strHospitalID)
        {
            // Asks the business layer for a new ID under the "ExamNo" key. AjaxExamLisPatID,
            // AjaxApplyID and GetVisitNo make the same call with their own keys.
            return BLL.BLL.GetTempID("ExamNo", strHospitalID);
        }
        [AjaxPro.AjaxMethod]
        public string AjaxBillFlag(string ExamClass, string strHospitalID)
        {
            return BLL.Exam.Exam_base.GetItemBillFlag(ExamClass, strHospitalID);
        }

        [AjaxPro.AjaxMethod]
        public string AjaxExamLisPatID(string strHospitalID)
        {
            return BLL.BLL.GetTempID("ExamLisPatID", strHospitalID);
        }

        /// <summary>
        /// Server-side form of AjaxMaxExamNo that writes the new number straight into txt_ExamNo,
        /// using the session hospital.
        /// </summary>
        protected void MaxExamNo()
        {
            txt_ExamNo.Text = BLL.BLL.GetTempID("ExamNo", strHospitalID);
        }

        [AjaxPro.AjaxMethod]
        public string AjaxApplyID(string strHospitalID)
        {
            return BLL.BLL.GetTempID("ApplyID", strHospitalID);
        }

        [AjaxPro.AjaxMethod]
        public string AjaxSendHospital(string strHospitalID)
        {
            DataTable dtTemp = BLLExam.Exam_Report.GetSendHospital(strHospitalID);
            // The PACS hospital code is returned only when exactly one mapping row exists; zero or
            // several rows give the marker "no". The department and doctor lookups below follow
            // the same rule.
            if (dtTemp.Rows.Count == 1)
            {
                return dtTemp.Rows[0]["hospitalidpacs"].ToString();
            }
            else
            {
                return "no";
            }
        }

        [AjaxPro.AjaxMethod]
        public string AjaxSendDept(string strReqDeptID, string strHospitalID)
        {
            DataTable dtTemp = BLLExam.Exam_Report.GetSendDept(strReqDeptID, strHospitalID);
            if (dtTemp.Rows.Count == 1)
            {
                return dtTemp.Rows[0]["DeptIDPacs"].ToString();
            }
            else
            {
                return "no";
            }
        }

        [AjaxPro.AjaxMethod]
        public string AjaxSendDoc(string strReqDocID, string strHospitalID)
        {
            DataTable dtTemp = BLLExam.Exam_Report.GetSendDoc(strReqDocID, strHospitalID);
            if (dtTemp.Rows.Count == 1)
            {
                return dtTemp.Rows[0]["NamePacs"].ToString();
            }
            else
            {
                return "no";
            }
        }

        /// <summary>
        /// Collects SQL condition strings that the business layer combines to find the current
        /// prices for one clinic code in one hospital.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable Get_PriceInfo(string ClinicCode, string strHospitalID)
        {
            ArrayList arrCond = new ArrayList();
            // AND binds tighter than OR, so a price counts as current when it has started and is
            // before its StopDate, with a null StopDate replaced by a fixed far-future date. It
            // also counts as current when it has started and its StopDate lies before a fixed
            // early cutoff.
            arrCond.Add("((GETDATE() >= a.StartDate) AND (GETDATE() < ISNULL(a.StopDate, '2088-8-8')) OR (GETDATE() >= a.StartDate) AND (a.StopDate < '2000-1-1'))");
            arrCond.Add("b.ClinicClass='D'");
            // Caller values are passed through SqlQuote so their quotes cannot end the literal
            // early; the class filter is a fixed value.
            arrCond.Add("b.ClinicCode='" + SqlQuote(ClinicCode) + "'");
            arrCond.Add("a.HospitalID='" + SqlQuote(strHospitalID) + "'");
            DataTable dtNew = BLL.Exam.Exam_base.GetPriceInfo(arrCond);

            return dtNew;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetPatientMasterInfo(string strPatientID, string strHospitalID)
        {
            // Same session-hospital check as GetPatientBirthDate: a mismatch returns null instead
            // of data.
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return BLLExam.Exam_Report.GetPatientMasterInfo(strPatientID, strHospitalID);
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetAdmissionInfoInfo(string strPatientID, string strHospitalID)
        {
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return BLLExam.Exam_Report.GetAdmissionInfoInfo(strPatientID, strHospitalID);
        }

        /// <summary>
        /// Both save methods pass the whole serialized form string to the business layer without
        /// changing it and return its success flag.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public bool NotApplySave(string strAllData)
        {
            return BLLExam.Exam_Report.NotApplySave(strAllData);
        }
        [AjaxPro.AjaxMethod]
        public bool ApplySave(string strAllData)
        {
            return BLLExam.Exam_Report.ApplySave(strAllData);
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetPatDetailInfo(string PatientID, string strHospitalID)
        {
            // These two patient lookups also return null when the hospital does not match the
            // session.
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return BLLExam.Exam_Report.GetPatDetailInfo(PatientID, strHospitalID);
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetExamLisPatInfo(string PatientID, string strHospitalID)
        {
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return BLLExam.Exam_Report.GetExamLisPatInfo(PatientID, strHospitalID);
        }

        [AjaxPro.AjaxMethod]
        public string AjaxApplySaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            // Returns the ApplySaveFlag column when exactly one configuration row matches the
            // class and subclass, and "error" otherwise. AjaxReportSaveFlag works the same way for
            // ReportSaveFlag.
            DataTable dtTemp = BLLExam.Exam_Report.GetApplySaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (dtTemp.Rows.Count == 1)
            {
                return dtTemp.Rows[0]["ApplySaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }

        [AjaxPro.AjaxMethod]
        public string AjaxReportSaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            DataTable dtTemp = BLLExam.Exam_Report.GetReportSaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (dtTemp.Rows.Count == 1)
            {
                return dtTemp.Rows[0]["ReportSaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }

        [AjaxPro.AjaxMethod]
        public string GetMaxRecipeNo(string strVisitNo, string strHospitalID)
        {
            return AdminBLL.Lab.Lab_Report.GetMaxRecipeNo(strVisitNo, strHospitalID);
        }

        /// <summary>
        /// 检验模块
        /// </summary>
        /// <param name="strHospitalID">HospitalID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetVisitNo(string strHospitalID)
        {
            return BLL.BLL.GetTempID("VisitNo", strHospitalID);
        }

        [AjaxPro.AjaxMethod]
        public string GetoutpInvoiceClass(string strHospitalID, string strClass, string strCode, string strSpecification, string strUnit)
        {
            // Unlike the lookups above, any non-empty result counts. The first column of the first
            // row is returned and extra rows are ignored, while an empty table gives "error".
            DataTable dt= AdminBLL.Lab.Lab_Report.GetoutpInvoiceClass(strHospitalID, strClass, strCode, strSpecification, strUnit);

            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            else
            {
                return "error";
            }

        }

        [AjaxPro.AjaxMethod]
        public string IsUsePrepay(string strPatientID, string AdmissionID, string strHospitalID)
        {
            // Returns the business-layer result converted to a string, for whatever type it has.
            return BLLAdmin.CommonManage.GetFeeTypeLeft(strPatientID, AdmissionID, strHospitalID).ToString();
        }
        /// <summary>
        /// Binds fee types with the same column as text and value, then stores each row's PriceFlag
        /// as an attribute on its item.
        /// </summary>
        protected void BindG_B_Fee_Type()
        {
            DataTable dtFeeType = BLLExam.Exam_Report.GetFeeTypeInur(strHospitalID);

            ddl_FeeType.DataSource = dtFeeType;
            ddl_FeeType.DataTextField = "FeeType";
            ddl_FeeType.DataValueField = "FeeType";
            ddl_FeeType.DataBind();
            ddl_FeeType.SelectedIndex = 0;

            // Items[i] lines up with Rows[i] only because DataBind adds one item per row in order
            // and no placeholder is inserted here. Adding a first item before this loop would
            // shift every flag onto the wrong item.
            for (int i = 0; i < dtFeeType.Rows.Count; i++)
            {
                ddl_FeeType.Items[i].Attributes.Add("PriceFlag", dtFeeType.Rows[i]["PriceFlag"].ToString());
            }
        }

        /// <summary>
        /// Binds exam classes with the class name as both text and value, then puts an empty-valued
        /// placeholder first so that nothing is selected by default.
        /// </summary>
        protected void Bind_GBExamLisClass()
        {
            ArrayList arrCond = new ArrayList();
            arrCond.Add("HospitalID='" + SqlQuote(strHospitalID) + "'");
            DataTable dt = BLLExam.Exam_base.Get_GBExamLisClass(arrCond);

            ddl_ExamClass.DataSource = dt;
            ddl_ExamClass.DataTextField = "ExamClass";
            ddl_ExamClass.DataValueField = "ExamClass";
            ddl_ExamClass.DataBind();
            ddl_ExamClass.Items.Insert(0, new ListItem("请选择", ""));
        }

        /// <summary>
        /// Returns the subclasses of one exam class for client script to fill ddl_ExamSubClass;
        /// BindExam_SubClass runs the same query but binds on the server.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable Get_GBExam_SubClass(string strExamClass, string strHospitalID)
        {
            ArrayList arrCond = new ArrayList();
            arrCond.Add("HospitalID='" + SqlQuote(strHospitalID) + "'");
            arrCond.Add("ExamClass='" + SqlQuote(strExamClass) + "'");
            DataTable dt = BLLExam.Exam_base.Get_GBExam_SubClass(arrCond);
            return dt;
        }

        /// <summary>
        /// Only instruments with ExamLisFlag = 0 are listed. The instrument name is both text and
        /// value, so InitPage selects the device by matching its stored name.
        /// </summary>
        protected void Bind_GBExamLisInstrument()
        {
            ArrayList arrCond = new ArrayList();
            arrCond.Add("HospitalID='" + SqlQuote(strHospitalID) + "'");
            arrCond.Add("ExamLisFlag = 0");
            DataTable dt = BLLExam.Exam_base.Get_GBExamLisInstrument(arrCond);

            ddl_ExamDevice.DataSource = dt;
            ddl_ExamDevice.DataTextField = "InstrumentName";
            ddl_ExamDevice.DataValueField = "InstrumentName";
            ddl_ExamDevice.DataBind();
            ddl_ExamDevice.Items.Insert(0, new ListItem("请选择", ""));
        }

        /// <summary>
        /// Server-side binding of the subclass list for one class, with an empty-valued placeholder
        /// placed first.
        /// </summary>
        protected void BindExam_SubClass(string strExamClass)
        {
            ArrayList arrCond = new ArrayList();
            arrCond.Add("HospitalID='" + SqlQuote(strHospitalID) + "'");
            arrCond.Add("ExamClass='" + SqlQuote(strExamClass) + "'");
            DataTable dt = BLLExam.Exam_base.Get_GBExam_SubClass(arrCond);

            ddl_ExamSubClass.DataSource = dt;
            ddl_ExamSubClass.DataTextField = "ExamSubClass";
            ddl_ExamSubClass.DataValueField = "ExamSubClass";
            ddl_ExamSubClass.DataBind();
            ddl_ExamSubClass.Items.Insert(0, new ListItem("请选择", ""));
        }

        /// <summary>
        /// Fills the requesting-doctor list with workers whose serving department matches, showing
        /// Name with WorkerID as the value. Only the first table of the returned set is used.
        /// </summary>
        protected void BindReqDoctor(string strReqDeptID)
        {

            ArrayList arrCond = new ArrayList();
            arrCond.Add("DeptIDServe='" + SqlQuote(strReqDeptID) + "'");
            arrCond.Add("HospitalID='" + SqlQuote(strHospitalID) + "'");

            DataSet dsPersonInfo = BLLExam.Exam_Report.GetPersonInfo(arrCond);
            DataTable dtTemp = dsPersonInfo.Tables[0];

            ddl_ReqDoctor.DataSource = dtTemp;
            ddl_ReqDoctor.DataTextField = "Name";
            ddl_ReqDoctor.DataValueField = "WorkerID";
            ddl_ReqDoctor.DataBind();
            ddl_ReqDoctor.Items.Insert(0, new ListItem("请选择", ""));
        }

        /// <summary>
        /// AJAX counterpart of BindReqDoctor. It uses the same conditions but goes through the
        /// admin person lookup and returns the first table without binding it.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable GetReqDoctor(string strReqDeptID, string strHospitalID)
        {
            ArrayList arrCond = new ArrayList();
            arrCond.Add("DeptIDServe='" + SqlQuote(strReqDeptID) + "'");
            arrCond.Add("HospitalID='" + SqlQuote(strHospitalID) + "'");

            DataSet dsPersonInfo = BLLAdmin.Person.GetPersonInfo(arrCond);
            DataTable dtTemp = dsPersonInfo.Tables[0];

            return dtTemp;
        }

    }
}
