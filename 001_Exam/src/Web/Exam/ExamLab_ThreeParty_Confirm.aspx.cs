/*
 * Confirms a lab ("LAB") or exam ("EXAM") application identified by CheckID, for callers outside
 * the page's own UI. Page_Load checks the session, builds the FCS address, copies the user's
 * account, hospital, worker and department from the session, and checks that the user holds the
 * "申请处理" right in the matching system. It then runs ConfirmLabApply or ConfirmExamApply. Each one
 * loads the application's billing rows, checks status, billing mode and prepaid balance, packs a
 * header string and an item string, and hands them to the save call. When OpenType is DIALOG the
 * result text goes into lblMsg. Otherwise it is written as the whole response and the response
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data;
using HisControl;
using MSXML2;
using System.Configuration;


namespace Web.Exam
{
    public class ExamLab_ThreeParty_Confirm : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lblMsg;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.HiddenField h_FCSURL;

        /// <summary>
        /// Filled from the session on every Page_Load. WorkerID and DeptID are passed to the save
        /// calls, and WorkerName becomes the operator name.
        /// </summary>
        string WorkerID = "";
        string WorkerName = "";
        string DeptID = "";
        /// <summary>
        /// 接口标志
        /// </summary>
        public string strInterface="";

        /// <summary>
        /// 检验检查标本号
        /// </summary>
        public string strCheckID="";

        /// <summary>
        /// 医院ID
        /// </summary>
        public string strHospitalID="";

        /// <summary>
        /// 系统用户
        /// </summary>
        public string strAccount="";
        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            // The hidden FCS address is only set when FCS_URL is configured; otherwise h_FCSURL
            // keeps its markup value.
            if (ConfigurationManager.AppSettings["FCS_URL"] != null)
            {
                string strUrl = Request.Url.ToString();
                for (int i = 0; i < 2; i++)
                {
                    strUrl = strUrl.Remove(strUrl.LastIndexOf("/"), strUrl.Length - strUrl.LastIndexOf("/"));
                }
                h_FCSURL.Value = strUrl + "/" + ConfigurationManager.AppSettings["FCS_URL"];
            }
            // These reads come after ChkSession, so they depend on the session already holding
            // AccountID, HospitalID, WorkerID, DeptID and WorkerName.
            this.strAccount = Session["AccountID"].ToString().Trim();
            this.strHospitalID = Session["HospitalID"].ToString();
            this.WorkerID = Session["WorkerID"].ToString();
            this.DeptID = Session["DeptID"].ToString();
            this.WorkerName = Session["WorkerName"].ToString();

            string strRetVal = "";
            int nError = 0;
            // Both Interface and CheckID must be present. Interface is upper-cased, so "lab" and
            // "Lab" both select the lab path.
            if ((Request.QueryString["Interface"] != null) && (Request.QueryString["CheckID"] != null))
            {
                this.strInterface = Request.QueryString["Interface"].Trim().ToUpper();
                this.strCheckID = Request.QueryString["CheckID"].Trim();
                if (strInterface == "LAB")
                {
                    BLL.Admin.UserPower objRight = new BLL.Admin.UserPower();
                    string strRight = objRight.getSysRights(strAccount, "Lab", strHospitalID);
                    // The right is searched for together with its surrounding commas, so it only
                    // matches when it appears as a comma-delimited entry of the rights string.
                    if (strRight.IndexOf(",申请处理,") < 0)
                    {
                        strRetVal = "没有权限!";
                        nError++;
                    }
                }
                // An Interface value other than LAB or EXAM skips both right checks with nError
                // still 0 and ends in the "Interface value error" branch below.
                if (strInterface == "EXAM")
                {
                    BLL.Admin.UserPower objRight = new BLL.Admin.UserPower();
                    string strRight = objRight.getSysRights(strAccount, "Exam", strHospitalID);
                    if (strRight.IndexOf(",申请处理,") < 0)
                    {
                        strRetVal = "没有权限!";
                        nError++;
                    }
                }
            }
            else
            {
                strRetVal = "参数错误！";
                nError++;
            }
            // Confirmation only runs when no error was counted. Otherwise strRetVal already holds
            // the error text.
            if (nError == 0)
            {
                if (strInterface == "EXAM")
                {
                    strRetVal = ConfirmExamApply(strCheckID,strHospitalID);
                }
                else if (strInterface == "LAB")
                {
                    strRetVal = ConfirmLabApply(strCheckID, strHospitalID);
                }
                else
                {
                    strRetVal = "参数Interface传值错误！";
                }
            }
            // In DIALOG mode the page renders normally, so the label shows the result and any
            // startup script registered during confirmation reaches the browser. In the other mode
            // Response.End stops the page after the text is written, so no page markup or
            // registered script is sent.
            if (Request.QueryString["OpenType"] != null && (Request.QueryString["OpenType"].Trim().ToUpper() == "DIALOG"))
            {
                lblMsg.Text = strRetVal;
                return;
            }
            else
            {
                Response.Write(strRetVal);
                Response.End();
            }
        }
        /// <summary>
        /// 根据his系统内部用户信息，得到his系统对外账户
        /// </summary>
        /// <param name="strIntAccount"></param>
        private string GetHisAccount(string strIntAccount,string strHospitalID)
        {
           // Passes straight through to the BLL lookup with the same account and hospital.
           return BLL.Exam.Exam_base.GetHisAccount(strIntAccount, strHospitalID);
        }
        /// <summary>
        /// Exam根据项目字典得到物价分类
        /// </summary>
        /// <param name="strClass">项目类别</param>
        /// <param name="strCode">项目代码</param>
        /// <param name="strSpecification">项目规格</param>
        /// <param name="strUnit">单位</param>
        /// <returns></returns>
        private string GetExamOutpInvoiceClass(string strHospitalID,string strClass, string strCode, string strSpecification, string strUnit)
        {
            // The invoice class is the first column of the first matching row. With no match, the
            // exam path falls back to "07".
            DataTable dt = AdminBLL.Lab.Lab_Report.GetoutpInvoiceClass(strHospitalID, strClass, strCode, strSpecification, strUnit);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            else
            {
                return "07";
            }
        }
        public string AjaxExamApplySaveFlag(string strExamClass, string strExamSubClass,string strHospitalID)
        {
            // Exactly one configuration row is required. Zero or several rows both yield "Error".
            DataTable dt = BLL.Exam.Exam_Report.GetApplySaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["ApplySaveFlag"].ToString();
            }
            else
            {
                return "Error";
            }
        }
        public string LabApplySaveFlag(string strHospitalID)
        {
            // Returns the single row's pvalue. ConfirmLabApply treats "Error" (zero or several
            // rows) as a configuration problem and stops.
            DataTable dt = AdminBLL.Lab.Lab_Report.GetApplySaveFlag(strHospitalID);
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["pvalue"].ToString();
            }
            else
            {
                return "Error";
            }
        }
        /// <summary>
        /// 获取检验检查接口发送医院设置
        /// </summary>
        public string GetInterfaceSendHospital(string Flag, string strHospitalID)
        {
            // One configuration row holds both send targets: hospitalidpacs for "Exam" and
            // hospitalidlist for "Lab". Any other Flag, or a row count other than one, yields
            // "Error".
            DataTable dt = BLL.Exam.Exam_Report.GetSendHospital(strHospitalID);
            if (dt.Rows.Count == 1)
            {
                if (Flag == "Exam")
                {
                    return dt.Rows[0]["hospitalidpacs"].ToString();
                }
                else if (Flag == "Lab")
                {
                    return dt.Rows[0]["hospitalidlist"].ToString();
                }
                else
                {
                    return "Error";
                }
            }
            else
            {
                return "Error";
            }
        }
        /// <summary>
        /// 费用类别检验余额是否足够
        /// </summary>
        /// <param name="PatientID"></param>
        /// <param name="AdmissionID"></param>
        /// <param name="HospitalID"></param>
        /// <param name="Fee">金额</param>
        /// <param name="FeeType">费用类别</param>
        /// <param name="strBillFlag">门诊记账收费 1时计费，0时不计费</param>
        /// <returns></returns>
        public bool CheckPrePay(string PatientID,string AdmissionID,string HospitalID,string Fee,string FeeType,string strBillFlag)
        {
            // Only fee types whose fee flag is "0" have their balance checked. The result is false
            // only when the balance is below the fee and strBillFlag is "0". For example, balance
            // 50 with fee "80" gives false under "0" and true under "1".
            string strFeeFlag = AdminBLL.Lab.LAB_base.GetFeeTypeFeeFlag(FeeType, HospitalID);
            if (strFeeFlag == "0")
            {
                if (BLL.Admin.CommonManage.GetFeeTypeLeft(PatientID, AdmissionID, HospitalID) < Convert.ToDouble(Fee))
                {
                    if (strBillFlag == "0")
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        protected DataTable Get_ExamApply(string ExamNo, string HospitalID)
        {
            ArrayList tj = new ArrayList();
            // Single quotes are doubled and null becomes empty before the value goes into the
            // condition text. For example, O'Neil is written as 'O''Neil'.
            tj.Add("a.ExamNo='" + (ExamNo ?? "").Replace("'", "''") + "'");
            tj.Add("a.HospitalID='" + (HospitalID ?? "").Replace("'", "''") + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_ExamBillItem_New(tj);
            return dt;
        }
        private string GetLabOutpInvoiceClass(string strHospitalID, string strClass, string strCode, string strSpecification, string strUnit)
        {
            DataTable dt = AdminBLL.Lab.Lab_Report.GetoutpInvoiceClass(strHospitalID, strClass, strCode, strSpecification, strUnit);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            else
            {
                // Same lookup as the exam version, but the lab path falls back to "09" when no row
                // matches.
                return "09";
            }
        }
        /// <summary>
        /// 三方接口确认功能，给三方直接调用
        /// </summary>
        /// <param name="strCheckID"></param>
        /// <returns></returns>
        private string ConfirmLabApply(string strCheckID,string strHospitalID)
        {
            string strRetVal = "";
            string strSendHospital = "";
            // Taken once, so the save call records the moment the confirmation started.
            string strExeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string strApplyType = "";
            string strRecipeNo = "";
            // This is a bool despite its prefix. It becomes true when the application's BillFlag
            // column is "1", and it is re-read from the database after saving.
            bool strBillFlag = false;
            string strFromWay = "接口确认";
            string PatientID = "";
            string OperName = WorkerName;
            string PatName = "";
            string PatSex = "";
            string strVisitNo = "";
            string strFeeType = "";
            // The checks below treat an admission ID of "0" as an application with no inpatient
            // admission.
            string strAdmissionID ="0";
            string AppDept = "";
            string strDoctor = "";
            string strFee = "";
            string strCost = "";
            string strIsFeeOutpLab = "NO";
            string strOutpPrePay = "0";
            string strPatientSource = "0";
            string strMasterInfo = "";
            string strTestInfo = "";
            string strItemInfo = "";
            string strInvoiceClass = "";
            Hashtable ht = new Hashtable();
            // The outpatient prepayment switch defaults to "0" when the parameter table has no
            // such key.
            ht = BLL.Admin.Parameter.getParameterInfo("+", "", strHospitalID);
            if (ht["门诊使用预交金扣款"] != null)
            {
                strOutpPrePay = ht["门诊使用预交金扣款"].ToString();
            }
            // There is one row per billed item. Patient and application fields are read from the
            // first row only, on the premise that they repeat on every row.
            DataTable dtLab = Get_LabApply(strCheckID, strHospitalID);
            if ((null != dtLab) && (dtLab.Rows.Count > 0))
            {
                PatName = dtLab.Rows[0]["PatName"].ToString();
                PatSex = dtLab.Rows[0]["Sex"].ToString();
                strFeeType = dtLab.Rows[0]["FeeType"].ToString();
                PatientID = dtLab.Rows[0]["PatientID"].ToString();
                strAdmissionID = dtLab.Rows[0]["住院ID"].ToString();
                strVisitNo = dtLab.Rows[0]["就诊号"].ToString().Trim();
                AppDept = dtLab.Rows[0]["申请科室"].ToString();
                strApplyType = dtLab.Rows[0]["Modality"].ToString();
                strBillFlag = dtLab.Rows[0]["BillFlag"].ToString()=="1"?true:false;
                strRecipeNo = dtLab.Rows[0]["RecipeNo"].ToString();
                strDoctor = dtLab.Rows[0]["申请医生"].ToString();
                strFee = dtLab.Rows[0]["Fee"].ToString();
                strCost = dtLab.Rows[0]["Cost"].ToString();
                strPatientSource = dtLab.Rows[0]["PatientSource"].ToString().Trim();
                string strOrderNo = dtLab.Rows[0]["OrderNo"].ToString().Trim();
                string strOrderSubNo = dtLab.Rows[0]["OrderSubNo"].ToString().Trim();
                // An application with ResultFlag 4 or higher that is already billed is rejected
                // with its status text. The same status while unbilled still goes on to
                // confirmation.
                if (int.Parse(dtLab.Rows[0]["ResultFlag"].ToString().Trim()) >= 4)
                {
                    if (strBillFlag == true)
                    {
                        strRetVal = "该检验申请状态是:" + dtLab.Rows[0]["状态"].ToString().Trim() + "，不需要确认！";
                        return strRetVal;
                    }
                }
                // The outpatient flag becomes "YES" only when the prepay switch is "1", there is
                // no admission, a patient ID exists, and the balance strictly exceeds the fee. A
                // balance of 100 against a fee of 100 gives 0 and leaves "NO".
                if (strOutpPrePay == "1" && strAdmissionID == "0" && PatientID != "")
                {
                    Double dblFeeLeft = BLL.Admin.CommonManage.GetFeeTypeLeft(PatientID, strAdmissionID, strHospitalID);
                    if (dblFeeLeft - double.Parse(strFee) > 0)
                    {
                        strIsFeeOutpLab = "YES";
                    }
                }
                // Each row becomes 13 comma-separated fields ending in "|", with the row's
                // looked-up invoice class as the last field. Values are joined as they are, with
                // no quoting.
                for (int i = 0; i < dtLab.Rows.Count; i++)
                {
                    strInvoiceClass = GetLabOutpInvoiceClass(strHospitalID, dtLab.Rows[i]["项目类别"].ToString(), dtLab.Rows[i]["项目代码"].ToString(), dtLab.Rows[i]["项目规格"].ToString(), dtLab.Rows[i]["单位"].ToString());
                    strItemInfo = strItemInfo + dtLab.Rows[i]["检验目的序号"].ToString() + "," + dtLab.Rows[i]["项目序号"].ToString() + "," + dtLab.Rows[i]["费用项目序号"].ToString() + "," +
                        dtLab.Rows[i]["项目类别"].ToString() + "," + dtLab.Rows[i]["项目代码"].ToString() + "," + dtLab.Rows[i]["项目名称"].ToString() + "," +
                        dtLab.Rows[i]["项目规格"].ToString() + "," + dtLab.Rows[i]["单位"].ToString() + "," + dtLab.Rows[i]["费用"].ToString() + "," +
                        dtLab.Rows[i]["应收费用"].ToString() + "," + dtLab.Rows[i]["执行科室"].ToString() + "," + dtLab.Rows[i]["数量"].ToString() + "," +
                        strInvoiceClass + "|";
                }
                // "Error" stops the confirmation. For "1" or "3" the lab send hospital must also
                // resolve. Any other value leaves strSendHospital empty for the save call.
                string strLabApplySaveFlag = LabApplySaveFlag(strHospitalID);
                if (strLabApplySaveFlag == "Error")
                {
                    strRetVal = "检验数据保存去向维护有错误！";
                    return strRetVal;
                }
                if (strLabApplySaveFlag == "1" || strLabApplySaveFlag == "3")//到PACS库
                {
                    strSendHospital = GetInterfaceSendHospital("Lab", strHospitalID);
                    if (strSendHospital == "Error")
                    {
                        strRetVal = "检验接口医院对照表配置有误！";
                        return strRetVal;
                    }
                }
                // The billing mode comes from the application's Modality. "nnn" is rejected only
                // for inpatients; outpatients continue with that value.
                string strBillFlag1 = AdminBLL.Lab.LAB_base.GetItemBillFlag(strApplyType, strHospitalID);
                if (strBillFlag1 == "nnn" && strAdmissionID != "0")
                {
                    strRetVal = "请正确配置" + strApplyType + "的计费方式！";
                    return strRetVal;
                }
                // An unbilled inpatient application whose mode is "1" and that has a real order
                // number must have its order executed at the nurse station first.
                if (strBillFlag == false && strAdmissionID != "0")
                {
                    if (strBillFlag1 == "1" && strOrderNo != "0")
                    {
                        strRetVal = "请先在护士站执行该检验的医嘱！";
                        return strRetVal;
                    }
                }
                // This runs after the nurse-station check, so a missing order ("0") still reaches
                // that check with its configured mode. It then forces mode "0" for the prepay
                // check, the header string and the save call.
                if (strOrderNo == "0")
                {
                    strBillFlag1 = "0";
                }
                // Only unbilled applications are checked. The message reports the current balance
                // next to the application fee.
                if ((strBillFlag == false) && (CheckPrePay(PatientID, strAdmissionID, strHospitalID, strFee, strFeeType, strBillFlag1) == false))
                {
                    strRetVal = "病人预交金余额为:" + BLL.Admin.CommonManage.GetFeeTypeLeft(PatientID, strAdmissionID, strHospitalID).ToString() + "，本次检验费用为:" + strFee + "，余额不够，不能计费！";
                    return strRetVal;
                }
                // The header has 16 comma-separated fields, the last two being order number and
                // sub-number, and ends with "@" before the item string is appended.
                strMasterInfo = strCheckID + "," + strBillFlag1 + "," + PatientID + "," + strAdmissionID + "," +
                    AppDept + "," + strDoctor + "," + WorkerID + "," + strHospitalID + "," + strVisitNo + "," + strRecipeNo + "," +
                    PatName + "," + PatSex + "," + strFeeType + "," + strIsFeeOutpLab + "," + strOrderNo + "," + strOrderSubNo + "@";
                // With at least one row, both strings are non-empty, so strTestInfo is always
                // header followed by items.
                if (strMasterInfo != "" && strItemInfo != "")
                {
                    strTestInfo = strMasterInfo + strItemInfo;
                }
                try
                {
                    // A false return leaves strRetVal empty, so the caller outputs an empty
                    // result. An exception returns its full text instead.
                    if (AdminBLL.Lab.LAB_base.LAB_Save(strCheckID, strExeTime, strFromWay, PatientID, strAdmissionID, OperName, WorkerID, strHospitalID, strSendHospital, strTestInfo, strBillFlag1, DeptID, strPatientSource))
                    {
                        strRetVal = "确认成功！";
                        // The billing flag is read again after the save. If it is now set while
                        // the mode is "0", LoseFee is called with "PatientID-AdmissionID" for
                        // inpatients or the visit number otherwise. Every other successful case
                        // just sets returnValue and closes the window.
                        strBillFlag = AdminBLL.Lab.Lab_Report.CheckBillFlag(strCheckID, strHospitalID);
                        if (strBillFlag==true && strBillFlag1 == "0")
                        {
                            if ((strAdmissionID != "0" && strAdmissionID != ""))
                            {
                                string strRedirect = "<script>LoseFee('" + PatientID.Trim() + "-" + strAdmissionID.Trim() + "');window.returnValue='1';window.close();</script>";
                                // Every branch registers under the same key, "跳转", so only one
                                // script is emitted per request.
                                this.Page.RegisterStartupScript("跳转", strRedirect);
                            }
                            else
                            {
                                string strJS = "<script>LoseFee('" + strVisitNo + "');window.returnValue='1';window.close();</script>";
                                this.Page.RegisterStartupScript("跳转", strJS);
                            }
                        }
                        else
                        {
                            string strRedirect = "<script>window.returnValue='1';window.close();</script>";
                            this.Page.RegisterStartupScript("跳转", strRedirect);
                        }
                    }
                }
                catch (Exception ex)
                {
                    strRetVal = ex.ToString();
                }
            }
            else
            {
                // No billing rows for this LisNo and hospital means there is nothing to confirm.
                strRetVal = "该申请没有检验项目！";
            }
            return strRetVal;
        }
        private DataTable Get_LabApply(string strCheckID,string strHospitalID)
        {
            ArrayList tj = new ArrayList();
            // Lab applications are matched by LisNo, while exam applications are matched by
            // ExamNo, with the same quote doubling.
            tj.Add("a.LisNo='" + (strCheckID ?? "").Replace("'", "''") + "'");
            tj.Add("a.HospitalID='" + (strHospitalID ?? "").Replace("'", "''") + "'");
            DataTable dt = AdminBLL.Lab.LAB_base.Get_LisBillItem(tj);
            return dt;
        }
        /// <summary>
        /// 三方接口确认功能，给三方直接调用
        /// </summary>
        /// <param name="strCheckID"></param>
        /// <returns></returns>
        private string ConfirmExamApply(string strCheckID,string strHospitalID)
        {
            string strRetVal = "";
            string strSendHospital = "";
            string strExeTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string strRecipeNo = "";
            bool strBillFlag = false;
            string strFromWay = "接口确认";
            string PatientID = "";
            string OperName = WorkerName;
            // Left empty and passed to Exam_Save as the operator ID argument. The operator name
            // still comes from the session.
            string OperatID = "";
            string PatName = "";
            string PatSex = "";
            string strVisitNo = "";
            string strFeeType = "";
            string strAdmissionID = "0";
            string AppDept = "";
            string strDoctor = "";
            string strFee = "";
            string strCost = "";
            string strIsFeeOutpLab = "NO";
            string strOutpPrePay = "0";
            string strPatientSource = "0";
            string strMasterInfo = "";
            string strTestInfo = "";
            string strItemInfo = "";
            string strInvoiceClass = "";
            string strExamClass = "";
            string strExamSubClass = "";
            Hashtable ht = new Hashtable();
            ht = BLL.Admin.Parameter.getParameterInfo("+", "", strHospitalID);
            if (ht["门诊使用预交金扣款"] != null)
            {
                strOutpPrePay = ht["门诊使用预交金扣款"].ToString();
            }
            DataTable dtExam = Get_ExamApply(strCheckID, strHospitalID);

            if ((null != dtExam) && (dtExam.Rows.Count > 0))
            {
                PatName = dtExam.Rows[0]["PatName"].ToString();
                PatSex = dtExam.Rows[0]["Sex"].ToString();
                strFeeType = dtExam.Rows[0]["FeeType"].ToString();
                PatientID = dtExam.Rows[0]["PatientID"].ToString();
                strAdmissionID = dtExam.Rows[0]["住院ID"].ToString();
                strVisitNo = dtExam.Rows[0]["就诊号"].ToString().Trim();
                // The exam class decides the billing mode below and appears in the error messages.
                strExamClass = dtExam.Rows[0]["ExamClass"].ToString();
                strExamSubClass = dtExam.Rows[0]["ExamSubClass"].ToString();
                strBillFlag = dtExam.Rows[0]["BillFlag"].ToString() == "1" ? true : false;
                strRecipeNo = dtExam.Rows[0]["RecipeNo"].ToString();
                AppDept = dtExam.Rows[0]["申请科室"].ToString();
                strDoctor = dtExam.Rows[0]["申请医生"].ToString();
                strFee = dtExam.Rows[0]["Fee"].ToString();
                strCost = dtExam.Rows[0]["Cost"].ToString();
                strPatientSource = dtExam.Rows[0]["PatientSource"].ToString().Trim();
                string strOrderNo = dtExam.Rows[0]["OrderNo"].ToString().Trim();
                if (int.Parse(dtExam.Rows[0]["ResultFlag"].ToString().Trim()) >= 4)
                {
                    if (strBillFlag == true)
                    {
                        strRetVal = "该检查申请状态是:" + dtExam.Rows[0]["状态"].ToString().Trim() + "，不需要确认！";
                        return strRetVal;
                    }
                }
                if (strOutpPrePay == "1" && strAdmissionID == "0" && PatientID != "")
                {
                    Double dblFeeLeft = BLL.Admin.CommonManage.GetFeeTypeLeft(PatientID, strAdmissionID, strHospitalID);
                    if (dblFeeLeft - double.Parse(strFee) > 0)
                    {
                        strIsFeeOutpLab = "YES";
                    }
                }
                // Each item string starts with an empty field followed by 12 values, so every item
                // still has 13 fields, ending in "|".
                for (int i = 0; i < dtExam.Rows.Count; i++)
                {
                    strInvoiceClass = GetExamOutpInvoiceClass(strHospitalID, dtExam.Rows[i]["项目类别"].ToString(), dtExam.Rows[i]["项目代码"].ToString(), dtExam.Rows[i]["项目规格"].ToString(), dtExam.Rows[i]["单位"].ToString());
                    strItemInfo = strItemInfo + "," + dtExam.Rows[i]["项目序号"].ToString() + "," +
                        dtExam.Rows[i]["费用项目序号"].ToString() + "," + dtExam.Rows[i]["项目类别"].ToString() + "," + dtExam.Rows[i]["项目代码"].ToString() + "," + dtExam.Rows[i]["项目名称"].ToString() + "," +
                        dtExam.Rows[i]["项目规格"].ToString() + "," + dtExam.Rows[i]["单位"].ToString() + "," + dtExam.Rows[i]["费用"].ToString() + "," +
                        dtExam.Rows[i]["应收费用"].ToString() + "," + dtExam.Rows[i]["执行科室"].ToString() + "," + dtExam.Rows[i]["数量"].ToString() + "," +
                        strInvoiceClass + "|";
                }
                // The save destination is fixed at "1" here, so the exam send hospital is always
                // looked up and the "Error" branch below is never taken.
                string strApplySaveFlag = "1";
                if (strApplySaveFlag == "Error")
                {
                    strRetVal = "检查类别是" + strExamClass + "，检查子类别是" + strExamSubClass + "的数据保存去向维护有错误！";
                    return strRetVal;
                }
                if (strApplySaveFlag == "1" || strApplySaveFlag == "3")//到PACS或两个库
                {
                    strSendHospital = GetInterfaceSendHospital("Exam", strHospitalID);
                    if (strSendHospital == "Error")
                    {
                        strRetVal = "检查接口医院对照表配置有误！";
                        return strRetVal;
                    }
                }
                // Unlike the lab path, the billing mode comes from the exam class, and "nnn" is
                // rejected for outpatients and inpatients alike.
                string strBillFlag1 = BLL.Exam.Exam_base.GetItemBillFlag(strExamClass, strHospitalID);
                if (strBillFlag1 == "nnn")
                {
                    strRetVal = "请正确配置" + strExamClass + "计费方式！";
                    return strRetVal;
                }
                if (strBillFlag == false && strAdmissionID != "0")
                {
                    if (strBillFlag1 == "1" && strOrderNo != "0")
                    {
                        strRetVal = "请先在护士站执行该检查的医嘱！";
                        return strRetVal;
                    }
                }
                if (strOrderNo == "0")
                {
                    strBillFlag1 = "0";
                }
                if ((strBillFlag == false) && (CheckPrePay(PatientID, strAdmissionID, strHospitalID, strFee, strFeeType, strBillFlag1) == false))
                {
                    strRetVal = "病人预交金余额为:" + BLL.Admin.CommonManage.GetFeeTypeLeft(PatientID, strAdmissionID, strHospitalID).ToString() + "，本次检查费用为:" + strFee + "，余额不够，不能计费！";
                    return strRetVal;
                }
                // The exam header has 14 fields, with no order number or sub-number, and ends with
                // "@".
                strMasterInfo = strCheckID + "," + strBillFlag1 + "," + PatientID + "," + strAdmissionID + "," + AppDept + "," + 
                    strDoctor + "," + WorkerID + "," + strHospitalID + "," + strVisitNo + "," + strRecipeNo + "," + PatName + "," + 
                    PatSex + "," + strFeeType + "," + strIsFeeOutpLab + "@";
                if (strMasterInfo != "" && strItemInfo != "")
                {
                    strTestInfo = strMasterInfo + strItemInfo;
                }
                try
                {
                    // Exam_Save takes the extra OperatID argument. Otherwise the outcome handling
                    // matches the lab path.
                    if (BLL.Exam.Exam_base.Exam_Save(strCheckID, strExeTime, strFromWay, PatientID, strAdmissionID, OperName, OperatID, WorkerID, strHospitalID, strSendHospital, strTestInfo, strBillFlag1, DeptID, strPatientSource))
                    {
                        strRetVal = "确认成功！";
                        strBillFlag = BLL.Exam.Exam_Report.CheckBillFlag(strCheckID, strHospitalID);
                        if (strBillFlag == true && strBillFlag1 == "0")
                        {
                            if ((strAdmissionID != "0" && strAdmissionID != ""))
                            {
                                // These scripts set returnValue and call LoseFee but do not close
                                // the window, unlike the lab path.
                                string strRedirect = "<script>LoseFee('" + PatientID.Trim() + "-" + strAdmissionID.Trim() + "');window.returnValue='1';</script>";
                                this.Page.RegisterStartupScript("跳转", strRedirect);
                            }
                            else
                            {
                                string strJS = "<script>LoseFee('" + strVisitNo + "');window.returnValue='1';</script>";
                                this.Page.RegisterStartupScript("跳转", strJS);
                            }
                        }
                        else
                        {
                            string strRedirect = "<script>window.returnValue='1';</script>";
                            this.Page.RegisterStartupScript("跳转", strRedirect);
                        }
                    }
                }
                catch (Exception ex)
                {
                    strRetVal = ex.ToString();
                }
            }
            else
            {
                strRetVal = "该申请没有检查项目！";
            }
            return strRetVal;
        }
        /// <summary>
        /// 测试用函数
        /// </summary>
        public void test()
        {
            string Url = "";
            XMLHTTP httpRequest = new XMLHTTPClass();
            //向服务发送请求，采用POST方式。true代表异步发送，false代表同步发送
            httpRequest.open("POST", Url + "?account=11", true, null, null);
            //向服务器端发送请求
            httpRequest.send("");
            //如果正确地获取服务器端返回的数据。等于4代表已经接受了服务器端的全部信息
            if (httpRequest.readyState == 4)
            {
                //对接受的数据进行解码
                string result = Server.UrlDecode(httpRequest.responseText);
                if (result != "0")
                {
                    Response.Write("<script>alert('此用户已经存在,系统为此保留,请换另一个用户名!');window.opener=null;window.close();</script>");
                }
            }
        }

        /// <summary>
        /// 确定申请
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Page_Load runs before this handler on the postback, so strInterface, strCheckID and
            // strHospitalID are already filled from the query string.
            string strRetVal = "";
            if (strInterface == "EXAM")
            {
                strRetVal = ConfirmExamApply(strCheckID,strHospitalID);
            }
            else if (strInterface == "LAB")
            {
                strRetVal = ConfirmLabApply(strCheckID, strHospitalID);
            }
            else
            {
                strRetVal = "参数Interface传值错误！";
            }
          
                // The result is always written as plain text and the response ended, whatever
                // OpenType was.
                Response.Write(strRetVal);
                Response.End();
           
        }
    }
}
