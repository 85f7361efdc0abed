/*
 * Confirms an exam application. On first load the page fills read-only patient and request fields
 * from the stored application, matched by the ExamNo query value and the session hospital. It also
 * defaults the first technician to the current user and the exam date to today. The confirm button
 * reloads the application's billable items and packs them with patient and order data into one
 * delimited record. It saves that record through Exam_base.Exam_Save, then answers the calling
 * window with a script that sets returnValue and closes it. Hidden fields and view state carry
 * first-load values into that postback, and AjaxPro methods serve client-side checks for prepaid
 * balance, bill flag, transfer hospital and save flag.
 */
using System;
using System.Data;
using System.Web;
using System.Collections;
using AjaxPro;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Configuration;
using HisControl;
using System.Web.UI.WebControls;
using AdminBLL.Lab;
using BLL.Exam;
using BLL.Admin;

namespace Web.Exam
{
    public class Exam_Apply_Manage_Confirm : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected Label Label1;
        protected TextBox txtName;
        protected Label Label2;
        protected TextBox txtSex;
        protected Label Label3;
        protected TextBox txtDateOfBirth;
        protected Label Label4;
        protected TextBox txtReqDate;
        protected Label Label5;
        protected TextBox txtReqDept;
        protected Label Label6;
        protected TextBox txtReqDoctor;
        protected Label Label7;
        protected TextBox txtPerformDept;
        protected Label Label8;
        protected TextBox txtPatientID;
        protected Label Label10;
        protected TextBox txtExamClass;
        protected Label Label11;
        protected TextBox txtExamSubClass;
        protected Label Label12;
        protected TextBox txtExamPriceCode;
        protected Label Label13;
        protected TextBox txtExamDate;
        protected Button btnCofirm;
        protected TextBox txtTechnician1;
        protected AjaxControlToolkit.AutoCompleteExtender acName_Worker;
        protected TextBox txtTechnician2;
        protected AjaxControlToolkit.AutoCompleteExtender acName_Worker2;
        protected Label Label15;
        protected TextBox txtMemo;
        protected Label lblMsg;
        protected HiddenField hidWorkerID1;
        protected HiddenField hidWorkerID2;
        protected HiddenField hidSendHospital;
        protected HiddenField hidHospitalID;
        protected HiddenField hidBillFlag;
        protected HiddenField hidAdmissionID;
        protected HiddenField hidRecipeNo;
        protected HiddenField hidVisitNo;
        protected HiddenField hidFeeType;
        protected HiddenField hidFee;
        protected HiddenField hidsParameter;
        protected HiddenField hidFeeFlag;
        protected HiddenField hidOrderNo;
        protected HiddenField h_FCSURL;

        /// <summary>
        /// Empty unless the request carries an ExamNo query value; before it goes into a filter,
        /// its single quotes are doubled.
        /// </summary>
        private string ExamNo = "";
        private string sesHID = "";
        private string WorkerID = "";
        private string WorkerName = "";
        private string DeptID = "";
        /// <summary>
        /// Stays "0" unless the hospital parameter table has a 门诊使用预交金扣款 entry; btnCofirm_Click
        /// checks the prepaid balance only when this is "1".
        /// </summary>
        public string UsePrepayParm = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers this class's AjaxMethod members so client script can call them.
            Utility.RegisterTypeForAjax(typeof(Exam_Apply_Manage_Confirm));
            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();
            // Private fields do not survive between requests, so they are refilled from session on
            // every request, postbacks included; the button handler depends on them.
            sesHID = Session["HospitalID"].ToString();
            hidHospitalID.Value = sesHID;
            WorkerID = Session["WorkerID"].ToString();
            WorkerName = Session["WorkerName"].ToString();
            DeptID = Session["DeptID"].ToString();
            Hashtable ht = new Hashtable();
            ht = BLL.Admin.Parameter.getParameterInfo("+", "", sesHID);
            if (ht["门诊使用预交金扣款"] != null)
            {
                UsePrepayParm = ht["门诊使用预交金扣款"].ToString(); 
            }
            if (Request.QueryString["ExamNo"] != null)
            {
                ExamNo = Request.QueryString["ExamNo"].ToString();
            }
            if (ConfigurationManager.AppSettings["FCS_URL"] != null)
            {
                string strIP = Request.Url.ToString();
                // Cuts the request URL back by its last two '/'-separated segments, the page name
                // and then its folder, so .../app/Exam/Page.aspx becomes .../app and the result is
                // .../app/ followed by the FCS_URL setting.
                for (int i = 0; i <= 1; i++)
                {
                    strIP = strIP.Remove(strIP.LastIndexOf("/"), strIP.Length - strIP.LastIndexOf("/"));
                }
                h_FCSURL.Value = strIP + "/" + ConfigurationManager.AppSettings["FCS_URL"];
            }

            // Defaults are set only on the first request, so a postback keeps the user's edits and
            // the hidden values loaded by Get_ExamApply.
            if (!IsPostBack)
            {
                txtTechnician1.Text = WorkerName;
                hidWorkerID1.Value = WorkerID;
                txtExamDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                Get_ExamApply();
            }
        }

        private DataTable GetAccountInfo(string strAccount, string strHospitalID)
        {
            return Exam_base.GetAccountInfo(strAccount, strHospitalID);
        }

        protected void Get_ExamApply()
        {
            // Fills the form from the first matching application row; with no match every control
            // keeps its current value and no PatientSource entry is put into view state.
            ArrayList sqlWhereList = new ArrayList();
            sqlWhereList.Add("a.ExamNo='" + ExamNo.Replace("'", "''") + "'");
            sqlWhereList.Add("a.HospitalID='" + sesHID + "'");
            DataTable dt = Exam_base.Get_ExamApply(sqlWhereList);
            if (dt != null && dt.Rows.Count > 0)
            {
                txtName.Text = dt.Rows[0]["姓名"].ToString();
                txtSex.Text = dt.Rows[0]["性别"].ToString();
                txtDateOfBirth.Text = dt.Rows[0]["出生日期"].ToString();
                txtReqDate.Text = dt.Rows[0]["申请日期"].ToString();
                txtReqDept.Text = dt.Rows[0]["申请科室名称"].ToString();
                txtReqDoctor.Text = dt.Rows[0]["申请医生名称"].ToString();
                txtPerformDept.Text = dt.Rows[0]["执行科室名称"].ToString();
                txtPatientID.Text = dt.Rows[0]["病人ID"].ToString();
                txtExamClass.Text = dt.Rows[0]["检查类别"].ToString();
                txtExamSubClass.Text = dt.Rows[0]["检查子类别"].ToString();
                // Admission, recipe, visit, fee type, fee and order values go into hidden fields
                // because the confirm postback reads them back; hidFee must hold a number there,
                // since it is parsed with double.Parse.
                hidAdmissionID.Value = dt.Rows[0]["住院ID"].ToString();
                hidRecipeNo.Value = dt.Rows[0]["处方号"].ToString();
                hidVisitNo.Value = dt.Rows[0]["就诊号"].ToString();
                hidFeeType.Value = dt.Rows[0]["费别"].ToString();
                hidFee.Value = dt.Rows[0]["应收费用"].ToString();
                hidFeeFlag.Value = dt.Rows[0]["收费标志"].ToString().Trim();
                hidOrderNo.Value = dt.Rows[0]["医嘱号"].ToString().Trim();
                // Kept in view state because Exam_Save on the confirm postback takes it.
                ViewState["PatientSource"] = dt.Rows[0]["PatientSource"].ToString().Trim();
            }
        }

        /// <summary>
        /// Returns false only when all three hold: the fee type's flag is "0", the remaining
        /// balance is below Fee, and the exam class's bill flag is "0". For example flag "0",
        /// balance 50, Fee "80" and bill flag "0" give false, while a balance of 100 gives true.
        /// The &amp;&amp; chain stops at the first failed test, so the balance and bill flag are
        /// looked up only when the earlier tests pass.
        /// </summary>
        [AjaxMethod]
        public bool CheckPrePay(string PatientID, string AdmissionID, string HospitalID, string ExamClass, string Fee, string FeeType)
        {
            string strFeeFlag = LAB_base.GetFeeTypeFeeFlag(FeeType, HospitalID);
            if (strFeeFlag == "0" && CommonManage.GetFeeTypeLeft(PatientID, AdmissionID, HospitalID) < Convert.ToDouble(Fee) && GetItemBillFlag(ExamClass, HospitalID) == "0")
            {
                return false;
            }
            return true;
        }

        private string GetItemBillFlag(string ExamClass, string HospitalID)
        {
            return Exam_base.GetItemBillFlag(ExamClass, HospitalID);
        }

        /// <summary>
        /// 确定
        /// </summary>
        protected void btnCofirm_Click(object sender, EventArgs e)
        {
            // Builds one record from the application's bill items and saves it; strAdmissionID
            // starts as "1" but is replaced by the first row's value whenever a row exists, and
            // the save runs only in that case.
            string strMemo = txtMemo.Text.Trim();
            string strExamDate = txtExamDate.Text;
            string strPatientID = txtPatientID.Text.Trim();
            // Technicians are taken from the hidden ID fields rather than the text boxes, so the
            // IDs set on first load or by client script are what get saved.
            string strTechnican1 = hidWorkerID1.Value;
            string strTechnican2 = hidWorkerID2.Value;
            string strSendHospital = hidSendHospital.Value;
            string strBillFlag = hidBillFlag.Value.Trim();
            string strAdmissionID = "1";
            string strOrderDeptID = "";
            string strOrderDoctorID = "";
            string strHospitalID = sesHID;
            string strExamItemNo = "";
            string strPriceClass = "";
            string strFeeItemNo = "";
            string strpriceCode = "";
            string strpriceName = "";
            string strSpecification = "";
            string strhospitalUnit = "";
            string strFee = "";
            string strChaFee = "";
            string strToExeDeptID = "";
            string strRecipeExamQty = "";
            string strBillRecord = "";
            string strExamRecord = "";
            string strOutPatientInvoiceRecord = "";
            string strLeftPrepay = "NO";
            string strFeeType = "";
            string strOrderNo = "";
            string strOrderSubNo = "";
            string strVisitNo = "";
            string strInvoiceClass = "";

            ArrayList sqlWhereList = new ArrayList();
            sqlWhereList.Add("a.ExamNo='" + ExamNo.Replace("'", "''") + "'");
            sqlWhereList.Add("a.HospitalID='" + sesHID + "'");
            DataTable dt = Exam_base.Get_ExamBillItem_New(sqlWhereList);

            if (dt != null && dt.Rows.Count > 0)
            {
                // Header values come from the first item row only.
                strOrderDeptID = dt.Rows[0]["申请科室"].ToString();
                strOrderDoctorID = dt.Rows[0]["申请医生"].ToString();
                strAdmissionID = dt.Rows[0]["住院ID"].ToString().Trim();
                strOrderNo = dt.Rows[0]["医嘱号"].ToString();
                strOrderSubNo = dt.Rows[0]["医嘱子号"].ToString();

                // The prepaid balance is checked only when the parameter is "1", the admission ID
                // is "0" and a patient ID is present; otherwise strLeftPrepay stays "NO". With a
                // balance of 100, a fee of 80 leaves 20 and gives "YES", while a fee of 120 leaves
                // -20 and keeps "NO".
                if (UsePrepayParm == "1" && strAdmissionID == "0" && strPatientID != "")
                {
                    double dLeftPrepay = CommonManage.GetFeeTypeLeft(strPatientID, strAdmissionID, strHospitalID);
                    if ((dLeftPrepay - double.Parse(hidFee.Value)) >= 0)
                    {
                        strLeftPrepay = "YES";
                    }
                }
                // Header record: 16 comma-separated fields in this fixed order, ended by '@', so
                // it is never empty; values are joined as they stand.
                strBillRecord = ExamNo + "," + strBillFlag + "," + strPatientID + "," + strAdmissionID + "," + strOrderDeptID + "," + strOrderDoctorID + "," + WorkerID + "," + strHospitalID + "," + hidVisitNo.Value + "," + hidRecipeNo.Value + "," + txtName.Text + "," + txtSex.Text + "," + hidFeeType.Value + "," + strLeftPrepay + "," + strOrderNo + "," + strOrderSubNo + "@";

                // Each item row appends 12 comma-separated fields ended by '|'. strVisitNo is
                // overwritten on every pass, so the last row's visit number is the one passed to
                // LoseFee below.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strExamItemNo = dt.Rows[i]["项目序号"].ToString();
                    strPriceClass = dt.Rows[i]["项目类别"].ToString();
                    strFeeItemNo = dt.Rows[i]["费用项目序号"].ToString();
                    strpriceCode = dt.Rows[i]["项目代码"].ToString();
                    strpriceName = dt.Rows[i]["项目名称"].ToString();
                    strSpecification = dt.Rows[i]["项目规格"].ToString();
                    strhospitalUnit = dt.Rows[i]["单位"].ToString();
                    strFee = dt.Rows[i]["费用"].ToString();
                    strChaFee = dt.Rows[i]["应收费用"].ToString();
                    strToExeDeptID = dt.Rows[i]["执行科室"].ToString();
                    strRecipeExamQty = dt.Rows[i]["数量"].ToString();
                    strVisitNo = dt.Rows[i]["就诊号"].ToString().Trim();
                    // The invoice class is looked up per item; GetoutpInvoiceClass supplies a
                    // fixed fallback when no match exists.
                    strInvoiceClass = GetoutpInvoiceClass(strHospitalID, strPriceClass, strpriceCode, strSpecification, strhospitalUnit);

                    strOutPatientInvoiceRecord = strOutPatientInvoiceRecord + strExamItemNo + "," + strFeeItemNo + "," + strPriceClass + "," + strpriceCode + "," + strpriceName + "," + strSpecification + "," + strhospitalUnit + "," + strFee + "," + strChaFee + "," + strToExeDeptID + "," + strRecipeExamQty + "," + strInvoiceClass + "|";
                }

                // With at least one row both parts are non-empty, so the record always reads
                // header@item|item|...; for two rows it is H1,...,H16@A1,...,A12|B1,...,B12|.
                if (strBillRecord != "" && strOutPatientInvoiceRecord != "")
                {
                    strExamRecord = strBillRecord + strOutPatientInvoiceRecord;
                }

                try
                {
                    // When Exam_Save returns false no script is registered, and the page simply
                    // re-renders.
                    if (Exam_base.Exam_Save(ExamNo, strExamDate, strMemo, strPatientID, strAdmissionID, strTechnican1,
                        strTechnican2, WorkerID, sesHID, strSendHospital, strExamRecord, strBillFlag, DeptID, ViewState["PatientSource"].ToString()))
                    {
                        // LoseFee runs only when the saved exam reports a bill flag and the posted
                        // bill flag is "0"; every other successful save just returns '1' and
                        // closes.
                        bool strBill = Exam_Report.CheckBillFlag(ExamNo, sesHID);
                        if (strBill && strBillFlag == "0")
                        {
                            // An admission ID other than "0" or empty identifies the patient as
                            // PatientID-AdmissionID; otherwise the visit number is passed.
                            // JavaScriptStringEncode with true wraps the value in double quotes
                            // and escapes it for the script literal.
                            if (strAdmissionID != "0" && strAdmissionID != "")
                            {
                                string strScript = "<script>LoseFee(" + HttpUtility.JavaScriptStringEncode(strPatientID.Trim() + "-" + strAdmissionID.Trim(), true) + ");window.returnValue='1';window.close();</script>";
                                this.Page.RegisterStartupScript("跳转", strScript);
                            }
                            else
                            {
                                string strScript = "<script>LoseFee(" + HttpUtility.JavaScriptStringEncode(strVisitNo, true) + ");window.returnValue='1';window.close();</script>";
                                this.Page.RegisterStartupScript("跳转", strScript);
                            }
                        }
                        else
                        {
                            string strScript = "<script>window.returnValue='1';window.close();</script>";
                            this.Page.RegisterStartupScript("跳转", strScript);
                        }
                    }
                }
                catch (System.Exception ex)//异常抛出
                {
                    // Any exception from the save or the follow-up checks sends the user to the
                    // error page with the exception message.
                    ErrorManager myErrorManager = new ErrorManager();
                    myErrorManager.GoToErrorPage(1, ex.Message);
                }
            }
            else
            {
                // With no bill items nothing is saved, and the window closes with returnValue '0'
                // instead of '1'.
                string strScript = "<script>alert('该申请没有检查项目！');window.returnValue='0';window.close();</script>";
                this.Page.RegisterStartupScript("跳转", strScript);
            }

        }

        /// <summary>
        /// 取消
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            string strMemo = txtMemo.Text.Trim();
            string strExamDate = txtExamDate.Text;
            string strPatientID = txtPatientID.Text.Trim();
            string strTechnican1 = txtTechnician1.Text.Trim();
            string strTechnican2 = txtTechnician2.Text.Trim();
            string strSendHospital = hidSendHospital.Value;
        }


        /// <summary>
        /// AJAX获得转院方法ID
        /// </summary>
        [AjaxMethod]
        public string AjaxSendHospital(string strHospitalID)
        {
            // Returns the hospitalidpacs value only when exactly one row matches; zero or several
            // rows give the literal "no".
            DataTable dt = Exam_Report.GetSendHospital(strHospitalID);
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["hospitalidpacs"].ToString();
            }
            return "no";
        }

        /// <summary>
        /// AJAX获得收费标志
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string AjaxBillFlag(string ExamClass, string strHospitalID)
        {
            // The same bill-flag lookup that CheckPrePay compares with "0", exposed to client
            // script.
            return Exam_base.GetItemBillFlag(ExamClass, strHospitalID);
        }

        /// <summary>
        /// AJAX获得申请同屏保存标志
        /// </summary>
        /// <param name="strExamClass"></param>
        /// <param name="strExamSubClass"></param>
        /// <param name="strHospitalID"></param>
        [AjaxPro.AjaxMethod]
        public string AjaxApplySaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            // Exactly one row yields its ApplySaveFlag; zero or several rows give "error".
            DataTable dt = Exam_Report.GetApplySaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["ApplySaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }

        private string GetoutpInvoiceClass(string strHospitalID, string strClass, string strCode, string strSpecification, string strUnit)
        {
            // Takes the first column of the first matching row; with no match the result is "07".
            DataTable dt = Lab_Report.GetoutpInvoiceClass(strHospitalID, strClass, strCode, strSpecification, strUnit);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            else
            {
                return "07";
            }
        }
    }
}
