/*
 * Shows a locked dialog for signing off an exam report. Page_Load reads the hospital, worker and
 * department from the session and copies some of them into hidden fields for client script. On the
 * first load it sets the three date boxes to now and fills the fee type, exam class and device
 * lists. When an ExamNo is given, InitPage loads the request, its items and any saved report into
 * the controls, builds the item table's HTML rows in strTempRow and makes the form's inputs
 * read-only. AjaxPro methods let the client sign the report and look up patients, subclasses and
 * doctors; three of them use the session's hospital.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI.WebControls;
using AjaxPro;

namespace Web.Exam
{
    public partial class Exam_Report_AffirmDialog : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the session on each request and used by the list-binding helpers. Parameters of
        /// the same name in Affirm and InitPage hide it inside those methods.
        /// </summary>
        private string strHospitalID = "";
        private string strDeptID = "";
        /// <summary>
        /// Collects table-row HTML for the exam items in InitPage. It is public so the page markup
        /// can write it out.
        /// </summary>
        public string strTempRow = "";
        public string strBillRow = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            TitleTool1.Add("检查报告签发","");
            //Ajax注册
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_AffirmDialog));
            // The shared login check and no-cache setup run before any Session value is read. A
            // missing HospitalID, WorkerID, WorkerName or DeptID makes the ToString calls below
            // throw.
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            //设置医院ID
            strHospitalID = Session["HospitalID"].ToString();
            // Hidden fields give client script the hospital ID and the current worker's ID and
            // name.
            hid_HospitalID.Value = strHospitalID;
            hid_WorkerID.Value = Session["WorkerID"].ToString();
            hid_WorkerName.Value = Session["WorkerName"].ToString();
            strDeptID = Session["DeptID"].ToString();

            // Defaults and list bindings happen only on the first request. Postbacks keep the
            // posted control state instead of rebinding and resetting the selections.
            if (!this.IsPostBack)
            {
                // The request, exam and report dates default to now in 24-hour yyyy-MM-dd HH:mm:ss
                // form. InitPage overwrites them when a matching request is found.
                this.txt_ReqDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //执行日期
                this.txt_ExamDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //报告日期
                this.txt_ReportDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //费用类别
                this.BindG_B_Fee_Type();
                //检查类型
                this.Bind_GBExamLisClass();
                //检查设备
                this.Bind_GBExamLisInstrument();
            }
            // InitPage runs on every request, postbacks included. It runs after the lists are
            // bound, so its SelectedValue assignments target existing items.
            if (Request.QueryString["ExamNo"] != null)
            {
                string strExamNo = Request.QueryString["ExamNo"].ToString();
                this.InitPage(strExamNo, strHospitalID);
                // Tells client script whether the dialog was opened for an existing exam ("Apply")
                // or without one ("NotApply").
                hid_Flag.Value = "Apply";
            }
            else
            {
                hid_Flag.Value = "NotApply";
            }
        }


        #region 初始化页面信息
        /// <summary>
        /// 签发报告
        /// </summary>
        /// <param name="strExamNo"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public bool Affirm(string strExamNo, string strHospitalID)
        {
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return false;
            }
            return BLL.Exam.Exam_Report.Affirm(strExamNo, strSessionHospitalID);
        }
        /// <summary>
        /// 初始化页面信息
        /// </summary>
        /// <param name="strExamNo"></param>
        /// <param name="strHospitalID"></param>
        private void InitPage(string strExamNo, string strHospitalID)
        {
            //获取基本信息
            DataTable dt1 = BLL.Exam.Exam_Report.GetAffirmExamApplyInfo(strExamNo, strHospitalID);
            //检查项目信息
            DataTable dt2 = BLL.Exam.Exam_Report.GetExamItemIndo(strExamNo, strHospitalID);
            //报告信息
            DataTable dt3 = BLL.Exam.Exam_Report.GetExamReportInfo(strExamNo, strHospitalID);
            // Header fields are filled only when exactly one request row matches. With zero or
            // several rows, the defaults set in Page_Load stay.
            if (dt1.Rows.Count == 1)
            {
                this.txt_ExamNo.Text = dt1.Rows[0]["ExamNo"].ToString();
                //病人ID
                this.txt_PatientID.Text = dt1.Rows[0]["PatientID"].ToString();
                //就诊卡号
                this.txt_VisitNo.Text = dt1.Rows[0]["VisitNo"].ToString();
                //检查号
                this.txt_ExamNo.Text = dt1.Rows[0]["ExamNo"].ToString();
                //姓名
                this.txt_PatientName.Text = dt1.Rows[0]["Name"].ToString();
                //性别
                this.ddl_Sex.SelectedValue = dt1.Rows[0]["Sex"].ToString();
                //生日
                this.txt_Birthday.Text = dt1.Rows[0]["DateOfBirth"].ToString();
                //费用类别
                this.ddl_FeeType.SelectedValue = dt1.Rows[0]["FeeType"].ToString();
                //检查类型
                this.ddl_ExamClass.SelectedValue = dt1.Rows[0]["ExamClass"].ToString();
                //检查子类型
                if (!this.IsPostBack)
                {
                    // The subclass list is not bound on this page. The stored subclass is inserted
                    // as item 0 on the first load only, so postbacks do not add it again.
                    ListItem liExamType = new ListItem(dt1.Rows[0]["ExamSubClass"].ToString(), dt1.Rows[0]["ExamSubClass"].ToString());
                    this.ddl_ExamSubClass.Items.Insert(0, liExamType);
                }
                //执行科室
                this.txt_PerformDept.Text = dt1.Rows[0]["PerformDeptName"].ToString();
                //执行科室编号
                hid_PerformDept.Value = dt1.Rows[0]["PerformDept"].ToString(); 
                //申请科室
                this.txt_ReqDept.Text = dt1.Rows[0]["ReqDeptName"].ToString();
                //申请科室编号
                hid_ReqDeptID.Value = dt1.Rows[0]["ReqDept"].ToString(); 
                //申请医生编号
                if (!this.IsPostBack)
                {
                    // The item text is the doctor's name, looked up by worker ID. The item value
                    // keeps the worker ID itself.
                    ListItem liReqDoctor = new ListItem(BLL.Exam.Exam_Report.GetWorkNameByWorkID(dt1.Rows[0]["ReqDoctor"].ToString(), strHospitalID), dt1.Rows[0]["ReqDoctor"].ToString());
                    this.ddl_ReqDoctor.Items.Insert(0, liReqDoctor);
                }
                this.ddl_ReqDoctor.Enabled = false;
                //申请时间
                this.txt_ReqDate.Text = dt1.Rows[0]["ReqDate"].ToString();
                //检查设备
                this.ddl_ExamDevice.SelectedValue = dt1.Rows[0]["ExamDevice"].ToString();
                //检查时间
                this.txt_ExamDate.Text = dt1.Rows[0]["ExamDate"].ToString();
                //报告日期
                this.txt_ReportDate.Text = dt1.Rows[0]["ReportDate"].ToString();
                //住院号
                this.hid_AdmissionID.Value = dt1.Rows[0]["AdmissionID"].ToString();
                //是否计费
                if (dt1.Rows[0]["BillFlag"].ToString() == "1")
                {
                    // A BillFlag of "1" checks the charge box; any other value, including empty,
                    // clears it.
                    this.cb_Charge.Checked = true;
                }
                else
                {
                    this.cb_Charge.Checked = false;
                }
                //数量
                this.txt_Cost.Text = dt1.Rows[0]["Cost"].ToString();
                //费用
                this.txt_Fee.Text = dt1.Rows[0]["Fee"].ToString();
                //操作者1
                this.txt_Technician1.Text = dt1.Rows[0]["Technician1"].ToString();
                //操作者2
                this.txt_Technician2.Text = dt1.Rows[0]["Technician2"].ToString();
                //报告者1
                this.txt_Reporter1.Text = dt1.Rows[0]["Reporter1"].ToString();
                //报告者2
                this.txt_Reporter2.Text = dt1.Rows[0]["Reporter2"].ToString();

                // Rebuilt from empty on each run as ten request fields, each followed by '@'
                // except the last. A client split on '@' therefore yields ten parts in this order.
                hid_ApplyInfo.Value = "";
                //病人来源
                hid_ApplyInfo.Value += dt1.Rows[0]["PatientSource"].ToString() + "@"; ;
                //科室/病区
                hid_ApplyInfo.Value += dt1.Rows[0]["OrganizationName"].ToString() + "@"; ;
                //检查部位
                hid_ApplyInfo.Value += dt1.Rows[0]["ExamPosition"].ToString() + "@"; ;
                //样本提取
                hid_ApplyInfo.Value += dt1.Rows[0]["SpecimenDate"].ToString() + "@";
                //临床症状
                hid_ApplyInfo.Value += dt1.Rows[0]["ClinicSYMP"].ToString() + "@";
                //体征
                hid_ApplyInfo.Value += dt1.Rows[0]["PHYSSIGN"].ToString() + "@";
                //相关检验
                hid_ApplyInfo.Value += dt1.Rows[0]["RELEVANTLis"].ToString() + "@";
                //临床初步诊断
                hid_ApplyInfo.Value += dt1.Rows[0]["ClinicDiag"].ToString() + "@";
                //相关诊断
                hid_ApplyInfo.Value += dt1.Rows[0]["RELEVANTDiag"].ToString() + "@";
                //备注
                hid_ApplyInfo.Value += dt1.Rows[0]["ReqMemo"].ToString();

            }
            // Report text is filled only when exactly one report row exists, so an exam with no
            // report leaves these boxes blank.
            if (dt3.Rows.Count == 1)
            {
                //检验所见
                this.txt_ExamParameter.Text = dt3.Rows[0]["ExamParameter"].ToString();
                //诊断意见
                this.txt_ExamImpression.Text = dt3.Rows[0]["ExamImpression"].ToString();
                //检查描述
                this.txt_ExamDescription.Text = dt3.Rows[0]["ExamDescription"].ToString();
                //注意事项
                this.txt_ExamAdvice.Text = dt3.Rows[0]["ExamAdvice"].ToString();
                //检查报告
                this.txt_ExamReport.Text = dt3.Rows[0]["ExamReport"].ToString();
                //备注
                this.txt_Memo.Text = dt3.Rows[0]["Memo"].ToString();

                //病情状态
                if (dt3.Rows[0]["AbnormalFlag"].ToString() == "1")
                {
                    // An AbnormalFlag of "1" checks cb_Masculine; any other value clears it.
                    this.cb_Masculine.Checked = true;
                }
                else
                {
                    this.cb_Masculine.Checked = false;
                }

            }
            // Each item becomes one row: item number, hidden price code, item name, cost, fee and
            // a delete image. An empty value becomes &nbsp; so the cell still renders.
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                string strExamItemNo = dt2.Rows[i]["ExamItemNo"].ToString() == "" ? "&nbsp;" : dt2.Rows[i]["ExamItemNo"].ToString();
                string strExamPriceCode=dt2.Rows[i]["ExamPriceCode"].ToString() == "" ? "&nbsp;" : dt2.Rows[i]["ExamPriceCode"].ToString();
                string strExamItem = dt2.Rows[i]["ExamItem"].ToString() == "" ? "&nbsp;" : dt2.Rows[i]["ExamItem"].ToString();
                string strCost = dt2.Rows[i]["cost"].ToString() == "" ? "&nbsp;" : dt2.Rows[i]["cost"].ToString();
                string strFee = dt2.Rows[i]["fee"].ToString() == "" ? "&nbsp;" : dt2.Rows[i]["fee"].ToString();
                string strDel = "<img id='btn_Delete' src='../Image/Gridbutton/delete.gif'  style='cursor:hand'/>";
                strTempRow = strTempRow + "<tr align='center'><td>" + strExamItemNo
                + "</td><td style='display:none'>" + strExamPriceCode + "</td><td>"
                + strExamItem + "</td><td>" + strCost + "</td><td>"
                 + strFee + "</td><td><label dir='Deletelab'>"
                + strDel + "</label></td></tr>";
            }
            //设置该页面中的所有TextBox都为只读状态
            foreach (System.Web.UI.Control textBox in this.Page.Form.Controls)
            {
                // These loops run whenever an ExamNo is given, even if no rows matched. They visit
                // only direct children of the form, so controls nested in other containers keep
                // their state.
                if (textBox is TextBox)
                {
                    TextBox txt = (TextBox)textBox;
                    txt.ReadOnly = true;
                }
            }
            //设置该页面中的所有DropDownlist都为不可用
            foreach (System.Web.UI.Control ddl in this.Page.Form.Controls)
            {
                if (ddl is DropDownList)
                {
                    DropDownList ddltext = (DropDownList)ddl;
                    ddltext.Enabled = false;
                }
            }
            //设置该页面中的所有CheckBox都为不可用
            foreach (System.Web.UI.Control chk in this.Page.Form.Controls)
            {
                // RadioButton derives from CheckBox, so any radio button that is a direct child of
                // the form is disabled here as well.
                if (chk is CheckBox)
                {
                    CheckBox chktext = (CheckBox)chk;
                    chktext.Enabled = false;
                }
            }
        }
        #endregion



        /// <summary>
        /// 通过病人ID获取病人详细情况
        /// </summary>
        /// <param name="PatientID"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetPatDetailInfo(string PatientID, string strHospitalID)
        {
            // Returns null when the session has no hospital. Otherwise it looks up the patient
            // under the session's hospital and ignores the one passed in.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetPatDetailInfo(PatientID, strSessionHospitalID);
        }
        /// <summary>
        /// 通过病人ID、医院ID得到病人的检查情况
        /// </summary>
        /// <param name="PatientID"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable GetExamLisPatInfo(string PatientID, string strHospitalID)
        {
            // Uses the same session guard as GetPatDetailInfo and returns the patient's exam data
            // for the session's hospital.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetExamLisPatInfo(PatientID, strSessionHospitalID);
        }
        /// <summary>
        /// 费用类别
        /// </summary>
        protected void BindG_B_Fee_Type()
        {
            // Reads the hospital from the session directly; this is the same value as
            // strHospitalID. The text and the value are both the FeeType column.
            DataTable dt = BLL.Exam.Exam_Report.GetFeeTypeInur(Session["HospitalID"].ToString());
            ddl_FeeType.DataSource = dt;
            ddl_FeeType.DataTextField = "FeeType";
            ddl_FeeType.DataValueField = "FeeType";
            ddl_FeeType.DataBind();
            // Preselects the first fee type. Unlike the class and device lists, this list gets no
            // placeholder item.
            ddl_FeeType.SelectedIndex = 0;
        }
        /// <summary>
        /// 检查类型
        /// </summary>
        protected void Bind_GBExamLisClass()
        {
            ArrayList alParams = new ArrayList();
            alParams.Add("HospitalID='" + strHospitalID + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExamLisClass(alParams);
            ddl_ExamClass.DataSource = dt;
            ddl_ExamClass.DataTextField = "ExamClass";
            ddl_ExamClass.DataValueField = "ExamClass";
            ddl_ExamClass.DataBind();
            // The placeholder must be inserted after DataBind, because binding replaces the item
            // list. Its empty value means nothing is selected.
            this.ddl_ExamClass.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// 绑定检查子类型
        /// </summary>
        /// <param name="strExamClass"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxMethod]
        public DataTable Get_GBExam_SubClass(string strExamClass,string strHospitalID)
        {
            // Callable from the client, and it filters by the hospital ID the client passes rather
            // than the session's. Nulls become empty strings and single quotes are doubled, so
            // each value stays inside its quoted literal.
            ArrayList alParams = new ArrayList();
            alParams.Add("HospitalID='" + (strHospitalID ?? "").Replace("'", "''") + "'");
            alParams.Add("ExamClass='" + (strExamClass ?? "").Replace("'", "''") + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExam_SubClass(alParams);
            return dt;
        }
        protected void Bind_GBExamLisInstrument()
        {
            ArrayList alParams = new ArrayList();
            alParams.Add("HospitalID='" + strHospitalID + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExamLisInstrument(alParams);
            //检查设备
            ddl_ExamDevice.DataSource = dt;
            // The text and the value are both the instrument name, so the ExamDevice value stored
            // on a request must equal a listed name to be selected.
            ddl_ExamDevice.DataTextField = "InstrumentName";
            ddl_ExamDevice.DataValueField = "InstrumentName";
            ddl_ExamDevice.DataBind();
            this.ddl_ExamDevice.Items.Insert(0, new ListItem("请选择", ""));
        }
        /// <summary>
        /// Binds the subclasses of one exam class straight into ddl_ExamSubClass, with the same
        /// leading placeholder as the other lists.
        /// </summary>
        protected void BindExam_SubClass(string strExamClass)
        {
            ArrayList alParams = new ArrayList();
            alParams.Add("HospitalID='" + strHospitalID + "'");
            alParams.Add("ExamClass='" + strExamClass + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExam_SubClass(alParams);
            this.ddl_ExamSubClass.DataSource = dt;
            this.ddl_ExamSubClass.DataTextField = "ExamSubClass";
            this.ddl_ExamSubClass.DataValueField = "ExamSubClass";
            this.ddl_ExamSubClass.DataBind();
            this.ddl_ExamSubClass.Items.Insert(0, new ListItem("请选择", ""));

        }
        /// <summary>
        /// 绑定申请医生
        /// </summary>
        protected void BindReqDoctor(string strReqDeptID)
        {
            // Lists staff filtered by DeptIDServe within this page's hospital, showing Name and
            // submitting WorkerID. Only the first table of the returned DataSet is used.
            ArrayList alParams = new ArrayList();
            alParams.Add("DeptIDServe='" + strReqDeptID + "'");
            alParams.Add("HospitalID='" + strHospitalID + "'");
            DataSet ds = BLL.Admin.Person.GetPersonInfo(alParams);
            DataTable dt = ds.Tables[0];
            this.ddl_ReqDoctor.DataSource = dt;
            this.ddl_ReqDoctor.DataTextField = "Name";
            this.ddl_ReqDoctor.DataValueField = "WorkerID";
            this.ddl_ReqDoctor.DataBind();
            this.ddl_ReqDoctor.Items.Insert(0, new ListItem("请选择", ""));
        }
        [AjaxMethod]
        public DataTable GetReqDoctor(string strReqDeptID, string strHospitalID)
        {
            // Returns the same staff table as BindReqDoctor so client script can fill the doctor
            // list itself. Nulls become empty and single quotes are doubled.
            ArrayList alParams = new ArrayList();
            alParams.Add("DeptIDServe='" + (strReqDeptID ?? "").Replace("'", "''") + "'");
            alParams.Add("HospitalID='" + (strHospitalID ?? "").Replace("'", "''") + "'");
            DataSet ds = BLL.Admin.Person.GetPersonInfo(alParams);
            DataTable dt = ds.Tables[0];
            return dt;
        }
        
        
    }
}
