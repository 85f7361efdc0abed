/*
 * Drives an exam report entry page and the AjaxPro calls its client script makes. Page_Load copies
 * hospital, worker and department from the session into fields and hidden fields. On the first
 * request it fills default times, the dropdown lists and a new exam number. When the query string
 * carries ExamNo, InitPage loads that exam's request, result, item and bill data into the controls
 * and into the HTML row strings strTempRow and strBillRow, and hid_Flag is set to "Apply";
 * otherwise it is "NotApply". The public AjaxMethod members fetch patient data, new IDs, codes and
 * price lists, and hand the whole form to save calls as one string.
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
using AjaxPro;
using YYControls;
using HisControl;
using HisDataBase;
using Common;
using BLL.Exam;
using AdminBLL;
using AdminBLL.Lab;
using BLL;
using BLL.Admin;

namespace Web.Exam
{
    public partial class Exam_Report_Record : System.Web.UI.Page
    { 
        #region 变量区
        /// <summary>
        /// Set from the session on every request before any Bind_ method runs; the binding methods
        /// build their hospital filters from it.
        /// </summary>
        private String strHospitalID = "";
        /// <summary>
        /// Session department, used by Bind_Reporter to choose which doctors fill the technician
        /// and reporter lists.
        /// </summary>
        private String strDeptID = "";
        /// <summary>
        /// Table rows of exam items built by InitPage; stays empty on requests without ExamNo.
        /// </summary>
        public String strTempRow = "";
        /// <summary>
        /// Table rows of bill items built by InitPage; like strTempRow it starts empty on each
        /// request, so rows never pile up across postbacks.
        /// </summary>
        public String strBillRow = "";
        #endregion 变量区

        /// <summary>
        /// Runs on every request, postbacks included, so the session reads and the ExamNo branch
        /// below repeat each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TitleTool1.Add("检查报告",  "");
            // Registers this page type with AjaxPro so client script can call the members marked
            // AjaxMethod.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_Record));

            // The session check comes before the Session reads below; each read calls ToString,
            // which throws if a key is missing.
            HisLogin.ChkSession(""); //检查用户是否已经登录
            HisLogin.SetHeaderNoCache();//设置页面不缓存
            //检查信息
            strHospitalID = Session["HospitalID"].ToString();
            // Puts the hospital ID on the client, which passes it back as the strHospitalID
            // argument of the ajax calls.
            hid_HospitalID.Value = strHospitalID;
            //操作者信息
            hid_WorkerID.Value = Session["WorkerID"].ToString();
            hid_WorkerName.Value = Session["WorkerName"].ToString();
            //执行科室
            strDeptID = Session["DeptID"].ToString();
            // The performing department defaults to the user's own; InitPage replaces it with the
            // stored exam's department when ExamNo is given.
            txt_PerformDept.Text = Session["DeptName"].ToString();
            hid_PerformDept.Value = Session["DeptID"].ToString();
            txt_PerformDept.ReadOnly = true;

            // First request only: on postbacks the controls keep what the form sent instead of
            // being reset to now and to fresh lists.
            if (IsPostBack == false)
            {
                txt_ReqDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                txt_ExamDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                txt_ReportDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");  // '报告时间
                // The lists must be bound before InitPage and the SelectedValue lines below,
                // because selecting a value needs the items to exist.
                BindG_B_Fee_Type();
                //绑定检查类别
                Bind_GBExamLisClass();
                Bind_Reporter();
                //绑定检查设备
                Bind_GBExamLisInstrument();
                // Fills txt_ExamNo with a new number; InitPage overwrites it when an existing exam
                // is opened.
                MaxExamNo();
                // All four staff lists default to the current worker. DropDownList throws when
                // SelectedValue matches no item, so these lines expect the worker to be among the
                // doctors Bind_Reporter added.
                ddl_Technician1.SelectedValue = hid_WorkerID.Value;
                ddl_Technician2.SelectedValue = hid_WorkerID.Value;
                ddl_Reporter1.SelectedValue = hid_WorkerID.Value;
                ddl_Reporter2.SelectedValue = hid_WorkerID.Value;
            }
            String strExamNo = "";
            // An ExamNo in the query string opens an existing exam; InitPage then runs on every
            // request for that page, postbacks too.
            if (Request.QueryString["ExamNo"] != null)
            {
                strExamNo = Request.QueryString["ExamNo"].ToString();
                InitPage(strExamNo, strHospitalID);
                Bind_GBExamLisInstrument();
                // Client script reads hid_Flag to tell an opened exam ("Apply") from a new entry
                // ("NotApply").
                hid_Flag.Value = "Apply";
            }
            else
            {
                hid_Flag.Value = "NotApply";
            }
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string strValue)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null becomes an empty string.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }
        /// <summary>
        /// 绑定技师 医生
        /// </summary>
        private void Bind_Reporter()
        {
            // The same department doctor list fills all four staff dropdowns, appended in row
            // order with the name as text and WorkerID as value.
            DataTable tdble = Lab_Report.Get_DeptDoctor(strDeptID, strHospitalID);
            if (tdble != null && tdble.Rows.Count > 0)
            {
                for (int k = 0; k < tdble.Rows.Count; k++)
                {
                    ddl_Reporter1.Items.Insert(ddl_Reporter1.Items.Count, new ListItem(tdble.Rows[k]["Name"].ToString(), tdble.Rows[k]["WorkerID"].ToString()));
                    ddl_Reporter2.Items.Insert(ddl_Reporter2.Items.Count, new ListItem(tdble.Rows[k]["Name"].ToString(), tdble.Rows[k]["WorkerID"].ToString()));
                    ddl_Technician1.Items.Insert(ddl_Technician1.Items.Count, new ListItem(tdble.Rows[k]["Name"].ToString(), tdble.Rows[k]["WorkerID"].ToString()));
                    ddl_Technician2.Items.Insert(ddl_Technician2.Items.Count, new ListItem(tdble.Rows[k]["Name"].ToString(), tdble.Rows[k]["WorkerID"].ToString()));
                }
            }
            // The placeholders are inserted at index 0 after the loop, so each "请选择" entry with
            // empty value comes first; with a null or empty table it is the only item.
            ddl_Reporter1.Items.Insert(0, new ListItem("请选择", ""));
            ddl_Reporter2.Items.Insert(0, new ListItem("请选择", ""));
            ddl_Technician1.Items.Insert(0, new ListItem("请选择", ""));
            ddl_Technician2.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// 加载页面
        /// </summary>
        /// <param name="strExamNo"></param>
        /// <param name="strHospitalID"></param>
        private void InitPage(string strExamNo, string strHospitalID)
        {
            // Loads request, items, result and bill data. Request and result are used only when
            // exactly one row comes back; zero or several rows leave those controls at their
            // defaults.
            DataTable tdbl = Exam_Report.GetExamApplyInfo(strExamNo, strHospitalID);
            DataTable tdbl_Item = Exam_Report.GetExamItemIndo(strExamNo, strHospitalID);
            DataTable tdb_Result = Exam_Report.GetExamReportInfo(strExamNo, strHospitalID);
            DataTable tdbl_BillItem = Exam_Report.GetBillItemInfo(strExamNo, strHospitalID);
            // With one request row, patient and request fields are filled and most are locked so
            // the stored request cannot be edited here.
            if (tdbl.Rows.Count == 1)
            {
                txt_ExamNo.Text = tdbl.Rows[0]["ExamNo"].ToString();
                txt_PatientID.Text = tdbl.Rows[0]["PatientID"].ToString();
                txt_PatientID.ReadOnly = true;
                txt_VisitNo.Text = tdbl.Rows[0]["VisitNo"].ToString();
                txt_VisitNo.ReadOnly = true;
                txt_ExamNo.Text = tdbl.Rows[0]["ExamNo"].ToString();
                txt_ExamNo.ReadOnly = true;
                txt_PatientName.Text =  tdbl.Rows[0]["Name"].ToString();
                txt_PatientName.ReadOnly = true;
                // Sex, FeeType and ExamClass are set without a try, so their stored values must
                // match existing list items or the setter throws.
                ddl_Sex.SelectedValue = tdbl.Rows[0]["Sex"].ToString();
                ddl_Sex.Enabled = false;
                txt_BedNo.ReadOnly = true;
                txt_ExamPriceCode.ReadOnly = true;
                // A birth date that does not parse leaves the box blank.
                try
                {
                    txt_Birthday.Text = DateTime.Parse(tdbl.Rows[0]["DateOfBirth"].ToString()).ToString("yyyy-MM-dd");
                }
                catch
                {
                    txt_Birthday.Text = "";
                }
                txt_Birthday.ReadOnly = true;
                ddl_FeeType.SelectedValue = tdbl.Rows[0]["FeeType"].ToString();
                ddl_FeeType.Enabled = false;
                ddl_ExamClass.SelectedValue = tdbl.Rows[0]["ExamClass"].ToString();
                ddl_ExamClass.Enabled = false;
                // The sub class list gets a single item holding the stored value at index 0 and is
                // disabled, instead of being bound from the class.
                ListItem li = new ListItem(tdbl.Rows[0]["ExamSubClass"].ToString(), tdbl.Rows[0]["ExamSubClass"].ToString());
                ddl_ExamSubClass.Items.Insert(0, li);
                ddl_ExamSubClass.Enabled = false;
                txt_PerformDept.Text = tdbl.Rows[0]["PerformDeptName"].ToString();
                txt_PerformDept.ReadOnly = true;
                hid_PerformDept.Value = tdbl.Rows[0]["PerformDept"].ToString();
                txt_ReqDept.Text = tdbl.Rows[0]["ReqDeptName"].ToString();
                txt_ReqDept.ReadOnly = true;
                hid_ReqDeptID.Value = tdbl.Rows[0]["ReqDept"].ToString();
                // The requesting doctor is shown by name, looked up from the stored worker ID,
                // with the ID kept as the item value.
                ListItem li1 = new ListItem(Exam_Report.GetWorkNameByWorkID(tdbl.Rows[0]["ReqDoctor"].ToString(), strHospitalID), tdbl.Rows[0]["ReqDoctor"].ToString());
                ddl_ReqDoctor.Items.Insert(0, li1);
                ddl_ReqDoctor.Enabled = false;
                try
                {
                    // An unparsable request time falls back to the current time; exam and report
                    // times below do the same.
                    txt_ReqDate.Text = DateTime.Parse(tdbl.Rows[0]["ReqDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {
                    txt_ReqDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                txt_ReqDate.ReadOnly = true;
                // The device is selected only when one is stored; otherwise the first bound device
                // stays selected.
                if (tdbl.Rows[0]["ExamDevice"].ToString() != "")
                {
                    ddl_ExamDevice.SelectedValue = tdbl.Rows[0]["ExamDevice"].ToString();
                }
                try
                {
                    txt_ExamDate.Text = DateTime.Parse(tdbl.Rows[0]["ExamDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");  // '执行时间
                }
                catch
                {
                    txt_ExamDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                try
                {
                    txt_ReportDate.Text = DateTime.Parse(tdbl.Rows[0]["ReportDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");  // '报告时间
                }
                catch
                {
                    txt_ReportDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                hid_AdmissionID.Value = tdbl.Rows[0]["AdmissionID"].ToString();
                // Only "1" checks the charge box; any other value, empty included, clears it.
                if (tdbl.Rows[0]["BillFlag"].ToString() == "1")
                { cb_Charge.Checked = true; }
                else { cb_Charge.Checked = false; }
                txt_Cost.Text = tdbl.Rows[0]["Cost"].ToString();
                txt_Fee.Text = tdbl.Rows[0]["Fee"].ToString();
                // Each staff selection is wrapped in an empty catch: a stored ID missing from the
                // list leaves the earlier selection, the current worker on the first load, rather
                // than failing.
                try
                {
                    ddl_Technician1.SelectedValue = tdbl.Rows[0]["Technician1"].ToString();
                }
                catch { }
                try
                {
                    ddl_Technician2.SelectedValue = tdbl.Rows[0]["Technician2"].ToString();
                }
                catch { }
                try
                {
                    ddl_Reporter1.SelectedValue = tdbl.Rows[0]["Reporter1"].ToString();
                }
                catch { }
                try { ddl_Reporter2.SelectedValue = tdbl.Rows[0]["Reporter2"].ToString(); }
                catch { }   

                /*病患信息*/
                hid_ApplyInfo.Value = "";
                hid_ApplyInfo.Value += tdbl.Rows[0]["PatientSource"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["OrganizationName"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["ExamPosition"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["SpecimenDate"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["ClinicSYMP"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["PHYSSIGN"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["RELEVANTLis"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["ClinicDiag"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["RELEVANTDiag"].ToString() + "@";
                hid_ApplyInfo.Value += tdbl.Rows[0]["ReqMemo"].ToString();
            }
            // Result fields load only when exactly one result row exists.
            if (tdb_Result.Rows.Count == 1)
            {
                txt_ExamParameter.Text = tdb_Result.Rows[0]["ExamParameter"].ToString();
                txt_ExamImpression.Text = tdb_Result.Rows[0]["ExamImpression"].ToString();
                txt_ExamDescription.Text = tdb_Result.Rows[0]["ExamDescription"].ToString();
                txt_ExamAdvice.Text = tdb_Result.Rows[0]["ExamAdvice"].ToString();
                txt_ExamReport.Text = tdb_Result.Rows[0]["ExamReport"].ToString();
                txt_Memo.Text = tdb_Result.Rows[0]["Memo"].ToString();
                // cb_Masculine is checked only when AbnormalFlag is "1".
                if (tdb_Result.Rows[0]["AbnormalFlag"].ToString() == "1")
                {
                    cb_Masculine.Checked = true;
                }
                else
                {
                    cb_Masculine.Checked = false;
                }
            }

            string sID, sPriceCode, sName, scost, sfee, delete; //项目信息
            // One table row per exam item. Empty values become &nbsp; so every cell keeps its
            // place; price code and item name are HTML-encoded, while number, cost and fee are
            // written as they are.
            for (int i = 0; i < tdbl_Item.Rows.Count; i++)
            {
                sID = tdbl_Item.Rows[i]["ExamItemNo"].ToString() == "" ? "&nbsp;" : tdbl_Item.Rows[i]["ExamItemNo"].ToString();
                sPriceCode = tdbl_Item.Rows[i]["ExamPriceCode"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_Item.Rows[i]["ExamPriceCode"].ToString());
                sName = tdbl_Item.Rows[i]["ExamItem"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_Item.Rows[i]["ExamItem"].ToString());
                scost = tdbl_Item.Rows[i]["cost"].ToString() == "" ? "&nbsp;" : tdbl_Item.Rows[i]["cost"].ToString();        
                sfee  = tdbl_Item.Rows[i]["fee"].ToString() == "" ? "&nbsp;" : tdbl_Item.Rows[i]["fee"].ToString();
                
                // Each row gets the same delete image inside a label marked dir='Deletelab'.
                delete = "<img id='btn_Delete'  src='../Image/Gridbutton/delete.gif'  style='cursor:hand'/>";
                // Cell order: item number, hidden price code, name, cost, fee, delete button.
                strTempRow = strTempRow + "<tr align='center'><td>" + sID + "</td><td style='display:none'>" + sPriceCode + "</td>"
                    + "<td>" + sName + "</td><td>" + scost + "</td><td>" + sfee + "</td><td><label dir='Deletelab'>" + delete + "</label></td>"
                    + "</tr>";
            }
            //费用信息
            string sExamItemNo, sFeeItemNo, sPriceClass, sPriceCode1, sPriceName, sPriceSpec, sUnit, sCost, sFee, sPerformDept, sPerformDeptName, sAmount;
            // One row per bill item with twelve cells: item number, fee item number, hidden price
            // class, hidden price code, name, spec, unit, cost, fee, hidden department ID,
            // department name and amount.
            for (int i = 0; i < tdbl_BillItem.Rows.Count; i++)
            {
                sExamItemNo = tdbl_BillItem.Rows[i]["ExamItemNo"].ToString() == "" ? "&nbsp;" : tdbl_BillItem.Rows[i]["ExamItemNo"].ToString();
                sFeeItemNo = tdbl_BillItem.Rows[i]["FeeItemNo"].ToString() == "" ? "&nbsp;" : tdbl_BillItem.Rows[i]["FeeItemNo"].ToString();
                sPriceClass = tdbl_BillItem.Rows[i]["PriceClass"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_BillItem.Rows[i]["PriceClass"].ToString());
                sPriceCode1 = tdbl_BillItem.Rows[i]["PriceCode"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_BillItem.Rows[i]["PriceCode"].ToString());
                sPriceName = tdbl_BillItem.Rows[i]["PriceName"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_BillItem.Rows[i]["PriceName"].ToString());
                sPriceSpec = tdbl_BillItem.Rows[i]["PriceSpec"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_BillItem.Rows[i]["PriceSpec"].ToString());
                sUnit = tdbl_BillItem.Rows[i]["Unit"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(tdbl_BillItem.Rows[i]["Unit"].ToString());
                sCost = tdbl_BillItem.Rows[i]["Cost"].ToString() == "" ? "&nbsp;" : tdbl_BillItem.Rows[i]["Cost"].ToString();
                sFee = tdbl_BillItem.Rows[i]["Fee"].ToString() == "" ? "&nbsp;" : tdbl_BillItem.Rows[i]["Fee"].ToString();
                sPerformDept = tdbl_BillItem.Rows[i]["PerformDept"].ToString() == "" ? "&nbsp;" : tdbl_BillItem.Rows[i]["PerformDept"].ToString();
                // The department name is looked up once per row; when PerformDept is empty the
                // "&nbsp;" placeholder is what gets passed to the lookup.
                sPerformDeptName = Exam_Report.GetDeptNameNameByDeptID(sPerformDept, strHospitalID);
                sAmount = tdbl_BillItem.Rows[i]["Amount"].ToString() == "" ? "&nbsp;" : tdbl_BillItem.Rows[i]["Amount"].ToString();
                strBillRow += "<tr align='center'><td>" + sExamItemNo + "</td><td>" + sFeeItemNo + "</td>"
                + "<td style='display:none'>" + sPriceClass + "</td><td style='display:none'>" + sPriceCode1 + "</td>"
                + "<td>" + sPriceName + "</td><td>" + sPriceSpec + "</td><td>" + sUnit + "</td>"
                + "<td>" + sCost + "</td><td>" + sFee + "</td>"
                 + "<td style='display:none'>" + sPerformDept + "</td>"
                + "<td>" + sPerformDeptName + "</td>"
                + "<td>" + sAmount + "</td></tr>";
            }
        }
        /// <summary>
        /// 取得病患出生日期
        /// </summary>
        /// <param name="strPatientID">病患ID</param>
        /// <param name="strHospitalID">机构ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetPatientBirthDate(string strPatientID, string strHospitalID)
        {
            // Returns null without querying when HisLogin.IsSessionHospital rejects the hospital
            // ID; the session read requirement lets that check see the session.
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
           return  Exam_Report.GetPatientBirthDate(strPatientID, strHospitalID);
        }
        /// <summary>
        /// 取得最大检查号
        /// </summary>
        /// <param name="strHospitalID">机构ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxMaxExamNo(string strHospitalID)
        {
          // Uses the same "ExamNo" key as MaxExamNo, so client and server ask for numbers from the
          // same series.
          return  BLL.BLL.GetTempID("ExamNo", strHospitalID);
        }
        /// <summary>
        /// 判断是否划价
        /// </summary>
        /// <param name="ExamClass">检查类别</param>
        /// <param name="strHospitalID">机构ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxBillFlag(string ExamClass, string strHospitalID)
        {
            // Returns Exam_base.GetItemBillFlag's string for the exam class unchanged.
            return BLL.Exam.Exam_base.GetItemBillFlag(ExamClass, strHospitalID);
        }
        [AjaxPro.AjaxMethod()]
        public string AjaxExamLisPatID(string strHospitalID)
        {
            // Same GetTempID call as the others, with the "ExamLisPatID" key.
            return BLL.BLL.GetTempID("ExamLisPatID", strHospitalID);
        }
        /// <summary>
        /// 取得最大检查ID
        /// </summary>
        protected void MaxExamNo()
        {
          // Server-side twin of AjaxMaxExamNo, writing the number straight into txt_ExamNo.
          txt_ExamNo.Text =   BLL.BLL.GetTempID("ExamNo", strHospitalID);
        }
        /// <summary>
        /// 取得申请号
        /// </summary>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxApplyID(string strHospitalID)
        {
          // Asks GetTempID for a number from the "ApplyID" series.
          return  BLL.BLL.GetTempID("ApplyID", strHospitalID);            
        }
        /// <summary>
        /// 取得目标服务器编码
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxSendHospital(string strHospitalID)
        {
            // Returns the HospitalIDPACS code only for exactly one row; any other count gives the
            // string "no", which callers must test for.
            DataTable tdbl = Exam_Report.GetSendHospital(strHospitalID);
            if (tdbl.Rows.Count == 1)
            {
                return tdbl.Rows[0]["HospitalIDPACS"].ToString();
            }
            else
            {
                return "no";
            }
        }
        /// <summary>
        /// 取得目标服务器科室编码
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxSendDept(string strReqDeptID, string strHospitalID)
        {
            // Same pattern for the requesting department: DeptIDPACS for a single row, otherwise
            // "no".
            DataTable tdbl = Exam_Report.GetSendDept(strReqDeptID, strHospitalID);
            if (tdbl.Rows.Count == 1)
            {
                return tdbl.Rows[0]["DeptIDPACS"].ToString();
            }
            else
            {
                return "no";
            } 
        }
        /// <summary>
        /// 取得目标服务器医师编码
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxSendDoc(string strReqDocID, string strHospitalID)
        {
            // Same pattern for the requesting doctor: NAMEPACS for a single row, otherwise "no".
            DataTable tdbl = Exam_Report.GetSendDoc(strReqDocID, strHospitalID);
            if (tdbl.Rows.Count == 1)
            {
                return tdbl.Rows[0]["NAMEPACS"].ToString();
            }
            else
            {
                return "no";
            }
        }
        /// <summary>
        /// 取得检查类别编码
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string InterfaceExamClass(string strExamClass,string strHospitalID)
        {
           // Returns Modality for exactly one row and "error" otherwise, a different sentinel from
           // the "no" used by the methods above.
           DataTable tdbl =  Exam_Report.GetInterfaceExamClass(strExamClass, strHospitalID);
           if (tdbl.Rows.Count == 1)
           {
               return tdbl.Rows[0]["Modality"].ToString();
           }
           else
           {
               return "error";
           }
        }
        /// <summary>
        /// 根据检查类别取得价要
        /// </summary>
        /// <param name="ClinicCode"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public DataTable Get_PriceInfo(string ClinicCode,string strHospitalID)
        {
            // Builds WHERE fragments for Exam_base.GetPriceInfo, with caller values escaped by
            // SqlText.
            ArrayList alParamsCoupons = new ArrayList();
            // Keeps prices whose StartDate has passed and whose StopDate is null (ISNULL swaps in
            // the first literal), still ahead, or earlier than the second literal; AND binds
            // tighter than OR, giving two alternatives.
            alParamsCoupons.Add("((GETDATE() >= a.StartDate) AND (GETDATE() < ISNULL(a.StopDate, '2088-8-8')) OR (GETDATE() >= a.StartDate) AND (a.StopDate < '2000-1-1'))");
            alParamsCoupons.Add("b.ClinicClass='D'");
            alParamsCoupons.Add("b.ClinicCode='" + SqlText(ClinicCode) + "'");
            alParamsCoupons.Add("a.HospitalID='" + SqlText(strHospitalID) + "'");
            DataTable tdbl = Exam_base.GetPriceInfo(alParamsCoupons);  //根据收费分类和收费编码 获得相应的收费项目
            return tdbl;
        }
        /// <summary>
        /// 取得患者基本信息
        /// </summary>
        /// <param name="strPatientID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetPatientMasterInfo(string strPatientID,string strHospitalID)
        {
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return Exam_Report.GetPatientMasterInfo(strPatientID, strHospitalID);
        }
         /// <summary>
         /// 取得患者就诊信息
         /// </summary>
         /// <param name="strPatientID"></param>
         /// <param name="strHospitalID"></param>
         /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetAdmissionInfoInfo(string strPatientID, string strHospitalID)
        {
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            return Exam_Report.GetAdmissionInfoInfo(strPatientID, strHospitalID);
        }
        /// <summary>
        /// 非申请保存
        /// </summary>
        /// <param name="strAllData"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool NotApplySave(string strAllData)
        {
            // Passes the whole client string through unparsed; the result is
            // Exam_Report.NotApplySave's bool.
            return Exam_Report.NotApplySave(strAllData);
        }
        /// <summary>
        /// 申请保存
        /// </summary>
        /// <param name="strAllData"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool ApplySave(string strAllData)
        {
            // Same single-string hand-off as NotApplySave, to Exam_Report.ApplySave.
            return Exam_Report.ApplySave(strAllData);
        }
        /// <summary>
        /// 取得病患详细信息
        /// </summary>
        /// <param name="PatientID">病患ID</param>
        /// <param name="strHospitalID">机构ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetPatDetailInfo(string PatientID, string strHospitalID)
        {
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            // Same session hospital check as the other patient lookups: null on rejection.
            return Exam_Report.GetPatDetailInfo(PatientID, strHospitalID);
        }
        /// <summary>
        /// 取得lis检验单号 最大单号
        /// </summary>
        /// <param name="PatientID">病患ID</param>
        /// <param name="strHospitalID">机构ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetExamLisPatInfo(string PatientID, string strHospitalID)
        {
            if (!HisLogin.IsSessionHospital(strHospitalID))
            {
                return null;
            }
            // Guarded like the other patient lookups; returns Exam_Report's table unchanged.
            return Exam_Report.GetExamLisPatInfo(PatientID, strHospitalID);
        }
        /// <summary>
        /// 获得申请是否保存
        /// </summary>
        /// <param name="strExamClass">检查类别</param>
        /// <param name="strExamSubClass"></param>
        /// <param name="strHospitalID">机构ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxApplySaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            // Returns the ApplySaveFlag for the class and sub class pair only when exactly one row
            // matches; otherwise "error".
            DataTable tdbl = Exam_Report.GetApplySaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (tdbl.Rows.Count == 1)
            {
                return tdbl.Rows[0]["ApplySaveFlag"].ToString();
            }
            else
            {
                return "error";    
            }
        }
        /// <summary>
        /// 获得报告是否保存
        /// </summary>
        /// <param name="strExamClass">检查类别</param>
        /// <param name="strExamSubClass">子类别</param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AjaxReportSaveFlag(string strExamClass, string strExamSubClass, string strHospitalID)
        {
            // Same as AjaxApplySaveFlag but reads ReportSaveFlag.
            DataTable tdbl = Exam_Report.GetReportSaveFlag(strExamClass, strExamSubClass, strHospitalID);
            if (tdbl.Rows.Count == 1)
            {
                return tdbl.Rows[0]["ReportSaveFlag"].ToString();
            }
            else
            {
                return "error";
            }
        }
        /// <summary>
        /// 取得最大处方号
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string GetMaxRecipeNo(string strVisitNo,string strHospitalID)
        {
            // Forwards to Lab_Report.GetMaxRecipeNo and returns its string unchanged.
            return Lab_Report.GetMaxRecipeNo(strVisitNo,strHospitalID);
        }
        /// <summary>
        /// 取得就诊号
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string GetVisitNo(string strHospitalID)
        {
            // Asks GetTempID for a number from the "VisitNo" series.
            return BLL.BLL.GetTempID("VisitNo", strHospitalID);
        } 
        /// <summary>
        /// 取得门诊发票分类
        /// </summary>
        /// <param name="strHospitalID"></param>
        /// <param name="strClass"></param>
        /// <param name="strCode"></param>
        /// <param name="strSpecification"></param>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string GetoutpInvoiceClass(string strHospitalID, string strClass, string strCode, string strSpecification, string strUnit)
        {
            // Returns the first column of the first row when any row exists, so extra rows are
            // ignored; no rows gives "error".
            DataTable tdbl = Lab_Report.GetoutpInvoiceClass(strHospitalID, strClass, strCode, strSpecification, strUnit);
            if (tdbl.Rows.Count > 0)
                return tdbl.Rows[0][0].ToString();
            else
                return "error";
        }
        /// <summary>
        /// 判断病患是否进行预缴款扣费
        /// </summary>
        /// <param name="strPatientID"></param>
        /// <param name="strAdmissionID"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string IsUsePrepay(string strPatientID,string strAdmissionID,string strHospitalID)
        {
            // Whatever GetFeeTypeLeft returns is sent to the client as its ToString text.
            return BLL.Admin.CommonManage.GetFeeTypeLeft(strPatientID, strAdmissionID, strHospitalID).ToString();
        }
        /// <summary>
        /// 绑定费用类型
        /// </summary>
        protected void BindG_B_Fee_Type()
        {
            // FeeType serves as both text and value, so InitPage's stored FeeType must equal a
            // listed type.
            DataTable tdbl = Exam_Report.GetFeeTypeInur(strHospitalID);   //检查/检验计价类别
            ddl_FeeType.DataSource = tdbl;
            ddl_FeeType.DataTextField = "FeeType";
            ddl_FeeType.DataValueField = "FeeType";
            ddl_FeeType.DataBind();
            // Unlike the other lists there is no placeholder; the first fee type is preselected.
            ddl_FeeType.SelectedIndex = 0;
        }
        /// <summary>
        /// 绑定检查类别
        /// </summary>
        protected void Bind_GBExamLisClass()
        {
            ArrayList alValuesClass = new ArrayList();
            // Only this list's hospital filter is not passed through SqlText; it uses the session
            // value.
            alValuesClass.Add("HospitalID='" + strHospitalID + "'");
            alValuesClass.Add("ExamLisFlag = 0 ");
            DataTable tdbl = Exam_base.Get_GBExamLisClass(alValuesClass);
            ddl_ExamClass.DataSource = tdbl;
            ddl_ExamClass.DataTextField = "ExamClass";
            ddl_ExamClass.DataValueField = "ExamClass";
            ddl_ExamClass.DataBind();
            // The placeholder is inserted after DataBind so it stays first and is not cleared by
            // the binding.
            ddl_ExamClass.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// 取得子类别
        /// </summary>
        /// <param name="strExamClass"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public DataTable Get_GBExam_SubClass(string strExamClass, string strHospitalID)
        {
            // Client-side source of sub classes for a chosen class; both values go through
            // SqlText.
            ArrayList alValues = new ArrayList();
            alValues.Add("HospitalID='" + SqlText(strHospitalID) + "'");
            alValues.Add("ExamClass='" + SqlText(strExamClass) + "'"); 
            DataTable tdbl = Exam_base.Get_GBExam_SubClass(alValues);
            return tdbl; 
        }
        /// <summary>
        /// 绑定检查设备
        /// </summary>
        protected void Bind_GBExamLisInstrument()
        {
            ArrayList alValues = new ArrayList();
            alValues.Add("HospitalID='" + strHospitalID + "'");
            alValues.Add("ExamLisFlag = 0");
            DataTable tdbl = Exam_base.Get_GBExamLisInstrument(alValues);
            ddl_ExamDevice.DataSource = tdbl;
            // The instrument name is both text and value, so the ExamDevice stored for an exam
            // must be a name; there is no placeholder.
            ddl_ExamDevice.DataTextField = "InstrumentName";
            ddl_ExamDevice.DataValueField = "InstrumentName";
            ddl_ExamDevice.DataBind();
        }
        /// <summary>
        /// 根据检查类别查询出检查设备
        /// </summary>
        /// <param name="strExamClass"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public DataTable GetGBExamLisInstrument(string strExamClass,string strHospitalID)
        {
            // Narrows the device list by exam class on top of the hospital and ExamLisFlag filters
            // used at page load.
            ArrayList alValues = new ArrayList();
            alValues.Add("HospitalID='" + SqlText(strHospitalID) + "'");
            alValues.Add("ExamClass='" + SqlText(strExamClass) + "'");
            alValues.Add("ExamLisFlag = 0");
            return Exam_base.Get_GBExamLisInstrument(alValues);
        }
        /// <summary>
        /// 判断打印按钮
        /// </summary>
        /// <param name="strExamNo"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool GetReportStatus(string strExamNo, string strHospitalID)
        {
            // True only for exactly one row whose ResultFlag is "7" and whose ExamImpression is
            // not empty; every other case, no row included, returns false.
            DataTable tdbl = Exam_Report.GetReportStatus(strExamNo, strHospitalID);
            if (tdbl.Rows.Count == 1)
            {
                if (tdbl.Rows[0]["ResultFlag"].ToString() == "7" && tdbl.Rows[0]["ExamImpression"].ToString() != "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 绑定子类别
        /// </summary>
        protected void BindExam_SubClass(String strExamClass)
        {
            // Binds the sub class list for a class and puts the "请选择" placeholder first.
            ArrayList alValues = new ArrayList();
            alValues.Add("HospitalID='" + strHospitalID + "'");
            alValues.Add("ExamClass='" + SqlText(strExamClass) + "'");
            DataTable tdbl = Exam_base.Get_GBExam_SubClass(alValues);   
            ddl_ExamSubClass.DataSource = tdbl;
            ddl_ExamSubClass.DataTextField = "ExamSubClass";
            ddl_ExamSubClass.DataValueField = "ExamSubClass";
            ddl_ExamSubClass.DataBind();
            ddl_ExamSubClass.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// 绑定申请医生
        /// </summary>
        protected void BindReqDoctor(string strReqDeptID)
        {
            // Fills the requesting doctor list for a department from the first table of
            // Person.GetPersonInfo, name as text and WorkerID as value, placeholder first.
            ArrayList alValues = new ArrayList();
            alValues.Add("DeptIDServe='" + SqlText(strReqDeptID) + "'");
            alValues.Add("HospitalID='" + strHospitalID + "'");
            DataSet dsPerson = Person.GetPersonInfo(alValues);
            DataTable tdbl = dsPerson.Tables[0];
            ddl_ReqDoctor.DataSource = tdbl;
            ddl_ReqDoctor.DataTextField = "Name";
            ddl_ReqDoctor.DataValueField = "WorkerID";
            ddl_ReqDoctor.DataBind();
            ddl_ReqDoctor.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// 绑定申请医生
        /// </summary>
        [AjaxPro.AjaxMethod()]
        public DataTable GetReqDoctor(string strReqDeptID, string strHospitalID)
        {
            // Ajax counterpart of BindReqDoctor returning the raw table; both filter values go
            // through SqlText.
            ArrayList alValues = new ArrayList();
            alValues.Add("DeptIDServe='" + SqlText(strReqDeptID) + "'");
            alValues.Add("HospitalID='" + SqlText(strHospitalID) + "'");
            DataSet dsPerson = Person.GetPersonInfo(alValues);
            DataTable tdbl = dsPerson.Tables[0];
            return tdbl;
        }    
    }
}
