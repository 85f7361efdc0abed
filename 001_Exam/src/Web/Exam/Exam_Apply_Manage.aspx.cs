/*
 * Lists exam requests for the session hospital in gvInfo, filtered by a search form, and lets
 * staff delete or cancel a request from its row. The Mode query value changes the behaviour: empty
 * for the exam workstation, iDOCT for the doctor station, INURSE for the ward station. Page_Load
 * reads identity and rights from the session, parameters from BLL.Admin.Parameter, mode and
 * patient from the query string, and page size from a cookie. On first load it fills the dropdowns
 * and runs Get_ExamApply, which turns the form into a list of SQL condition strings. Row commands
 * re-query after a successful change, RowDataBound shows or hides buttons from the charge and
 * status cells, and paging keeps its index in view state for the refresh button.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections;
using BLL.Exam;
using BLL.Admin;
using AdminBLL;
using AdminBLL.Lab;
using BLL.Report;
using BLL.Report.LIS;

namespace Web.Exam
{
public class Exam_Apply_Manage : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected Web.UserCtrl.TitleTool TitleTool1;
    protected LinkButton btnReSet;
    protected LinkButton btnSearch;
    protected Button btn_Refresh;
    protected TextBox txtReqDateStart;
    protected TextBox txtCardNo;
    protected TextBox txt_ExamNo;
    protected TextBox txtReqDateEnd;
    protected DropDownList ddlReqDept;
    protected TextBox txtReqDoctor;
    protected Label Label1;
    protected AjaxControlToolkit.AutoCompleteExtender acName_Doctor;
    protected DropDownList ddlPerformDept;
    protected TextBox txtPerformDept;
    protected Label lblDeptInfo;
    protected AjaxControlToolkit.AutoCompleteExtender acName_Dept;
    protected TextBox txtPatientID;
    protected TextBox txtName;
    protected DropDownList ddlExamClass;
    protected DropDownList ddlExamSubClass;
    protected DropDownList ddlOrganizationName;
    protected DropDownList ddlResultFlag;
    protected DropDownList ddlOutpInp;
    protected Label lblMsg;
    protected YYControls.SmartGridView gvInfo;
    protected HiddenField hidDeptID;
    protected HiddenField hidMode;
    protected HiddenField hid_PatientID;
    protected HiddenField hid_AdmissionID;
    protected HiddenField hid_RoomBedNo;
    protected HiddenField hidsParameter;
    protected HiddenField hidReqDoctor;
    protected HiddenField hidAccount;
    protected HiddenField hidHospitalID;

    /// <summary>
    /// These fields are refilled from the session on every Page_Load and are then used by the query
    /// builders and row commands.
    /// </summary>
    private string sesHID = "";
    private string DeptID = "";
    private string DeptName = "";
    private string WorkerID = "";
    private string WorkerName = "";
    private string strAccount = "";
    /// <summary>
    /// Comma-separated rights for the Exam module. Checks search for ",name," with the commas
    /// included, so a right only matches as a whole entry.
    /// </summary>
    private string strRights = "";
    public string UsePrePay = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        // The title is added on every request; in iDOCT mode RowDataBound clears it and sets a
        // different one.
        TitleTool1.Add("检查申请处理", "");
        AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Apply_Manage));
        HisControl.HisLogin.ChkSession("");
        HisControl.HisLogin.SetHeaderNoCache();
        sesHID = Session["HospitalID"].ToString();
        DeptID = Session["DeptID"].ToString();
        DeptName = Session["DeptName"].ToString();
        WorkerID = Session["WorkerID"].ToString();
        WorkerName = Session["WorkerName"].ToString();
        strAccount = Session["AccountID"].ToString().Trim();
        hidHospitalID.Value = sesHID;
        BLL.Admin.UserPower bllUserPower = new BLL.Admin.UserPower();
        strRights = bllUserPower.getSysRights(strAccount, "Exam", sesHID);
        // The perform-department list is cleared and reset to the session department on every
        // request, so its only item, and its SelectedValue, is DeptID.
        ddlPerformDept.Items.Clear();
        ddlPerformDept.Items.Insert(0, new ListItem(DeptName, DeptID));
        Hashtable htParameter = new Hashtable();
        htParameter = BLL.Admin.Parameter.getParameterInfo("+", "", sesHID);
        // The card number field is editable only when the prepay parameter exists and is not "0".
        // For example, a value of "1" makes it editable and sets UsePrePay to "1"; a missing value
        // leaves UsePrePay at "0".
        if (htParameter["门诊使用预交金扣款"] == null || (htParameter["门诊使用预交金扣款"] != null && htParameter["门诊使用预交金扣款"].ToString() == "0"))
        {
            txtCardNo.ReadOnly = true;
        }
        else
        {
            txtCardNo.ReadOnly = false; ;
            UsePrePay = htParameter["门诊使用预交金扣款"].ToString();
        }
        ///mode=iDOCT这个参数用来表示此页是用在医生站的，此时要以患者ID加入查询的查询条件，一般查询时都是通过检查单号来唯一标识一条申请的，但是医生站一般是只想显示当前病人的申请信息，所以要以患者ID查询
        if (Request.QueryString["Mode"] != null)
        {
            hidMode.Value = Request.QueryString["Mode"].ToString();
        }
        else
        {
            hidMode.Value = "";
        }
        // All three values must be present. Then the patient box is locked to that ID, which
        // Get_ExamApply adds as a filter; otherwise the hidden patient fields are cleared.
        if (Request.QueryString["PatientID"] != null && Request.QueryString["AdmissionID"] != null && Request.QueryString["RoomBedNo"] != null)
        {
            txtPatientID.Text = Request.QueryString["PatientID"].ToString();
            txtPatientID.ReadOnly = true;
            hid_PatientID.Value = Request.QueryString["PatientID"].ToString();
            hid_AdmissionID.Value = Request.QueryString["AdmissionID"].ToString();
            hid_RoomBedNo.Value = Request.QueryString["RoomBedNo"].ToString();
        }
        else
        {
            hid_PatientID.Value = "";
            hid_AdmissionID.Value = "";
            hid_RoomBedNo.Value = "";
        }
        // Page size comes from the examlabpages cookie. A missing cookie or non-numeric value
        // throws, is caught, and leaves pagesize at 10; a value of 0 also becomes 10. A cookie of
        // "20" gives 20 rows per page.
        int pagesize = 10;
        try
        {
            pagesize = int.Parse(Request.Cookies["examlabpages"].Value);
        }
        catch
        {
            gvInfo.PageSize = 10;
        }
        if (pagesize == 0)
        {
            pagesize = 10;
        }
        gvInfo.PageSize = pagesize;
        if (!IsPostBack)
        {
            // The billing-mode parameter defaults to "0" when absent. It is only stored in a
            // hidden field here for the client side.
            htParameter = BLL.Admin.Parameter.getParameterInfo("oDoct", "", sesHID);
            if (htParameter["检查计费方式"] == null)
            {
                hidsParameter.Value = "0";
            }
            else
            {
                hidsParameter.Value = htParameter["检查计费方式"].ToString();
            }
            // The default range is the last 30 days. The yyyy-MM-dd format matches SQL Server
            // style 120 as used in Get_ExamApply, so the string comparisons there follow date
            // order.
            txtReqDateStart.Text = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd");
            txtReqDateEnd.Text = DateTime.Now.ToString("yyyy-MM-dd");
            Bind_GBExamLisClass();
            Bind_GBExam_SubClass();
            //如果在发送申请时是病房医生工作站时要过滤出只属于本病区的科室
            if (hidMode.Value.ToUpper() == "INURSE")
            {
                // In ward mode the request-department list holds only the departments mapped to
                // the ward in Session["DeptID"].
                BindReWardDept();
            }
            else
            {
                BindReDept();
            }
            // The organisation list must be filled before Get_ExamApply runs, because the query
            // always reads ddlOrganizationName.SelectedValue.
            Bind_ddlOrganizationName(sesHID);
            Get_ExamApply();
            //判断申请发送窗口类型，自动设置申请科室和医师
            if(hidMode.Value!="")
            {
                // These defaults are set after the first Get_ExamApply call, so the initial
                // listing is not filtered by them. Later searches are, because the values stay in
                // the controls. Ward mode keeps the department and doctor empty.
                if (hidMode.Value.ToUpper() != "INURSE")
                {
                    ddlReqDept.SelectedValue = DeptID;
                    txtReqDoctor.Text = WorkerName;
                    hidReqDoctor.Value = WorkerID;
                }
                ddlPerformDept.Style.Value = "display:none";
            }
            if(hidMode.Value=="")
            {
                // In workstation mode the free-text department and its label are hidden. The
                // dropdown stays visible but disabled, fixed on the session department.
                txtPerformDept.Style.Value = "display:none";
                lblDeptInfo.Style.Value = "display:none";
                ddlPerformDept.Enabled = false;
            }

        }
    }
    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string SqlText(string strValue)
    {
        return strValue == null ? "" : strValue.Replace("'", "''");
    }
    /// <summary>
    /// 获取电子签名
    /// </summary>
    /// <param name="strAccount"></param>
    /// <param name="strHospitalID"></param>
    /// <returns></returns>
    private DataTable GetAccountInfo(string strAccount, string strHospitalID)
    {
        return BLL.Exam.Exam_base.GetAccountInfo(strAccount, strHospitalID);
    }
    private void Bind_ddlOrganizationName(string sesHID)
    {
        // Other hospitals are appended in table order, and the session hospital is then inserted
        // at index 0 as "本医院", so it is the default selection.
        DataTable dt = BLL.Exam.Exam_base.Get_Hospital();
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (dt.Rows[i]["HospitalID"].ToString() != sesHID)
            {
                ddlOrganizationName.Items.Insert(ddlOrganizationName.Items.Count, new ListItem(dt.Rows[i]["HospitalName"].ToString(), dt.Rows[i]["HospitalID"].ToString()));
            }
        }
        ddlOrganizationName.Items.Insert(0, new ListItem("本医院", sesHID));
    }
    /// <summary>
    /// 查询信息
    /// </summary>
    protected void Get_ExamApply()
    {

        // Each entry is one SQL condition fragment; the list is handed whole to
        // Exam_base.Get_ExamApply.
        ArrayList al = new ArrayList();
        al.Add("a.HospitalID='" + sesHID + "'");
        if (txt_ExamNo.Text.Trim() != "")
        {
            al.Add(" a.ExamNo='" + SqlText(txt_ExamNo.Text.Trim()) + "' ");
        }

        //根据申请日期查询申请检查
        if (txtReqDateStart.Text != "" && txtReqDateEnd.Text == "")
        {
            // With only one date filled, that single day is matched exactly. With both filled, the
            // match is an inclusive range. Both sides are compared as yyyy-MM-dd strings.
            al.Add("convert(varchar(10),a.ReqDate,120)='" + SqlText(txtReqDateStart.Text) + "'");
        }
        if (txtReqDateStart.Text == "" && txtReqDateEnd.Text != "")
        {
            al.Add("convert(varchar(10),a.ReqDate,120)='" + SqlText(txtReqDateEnd.Text) + "'");
        }
        if (txtReqDateStart.Text != "" && txtReqDateEnd.Text != "")
        {
            al.Add("(convert(varchar(10),a.ReqDate,120)>='" + SqlText(txtReqDateStart.Text) + "'" + " and convert(varchar(10),a.ReqDate,120) <= '" + SqlText(txtReqDateEnd.Text) + "')");
        }



        // A chosen request department filters directly. With none chosen in ward mode, the query
        // falls back to every department mapped to the session ward.
        if (ddlReqDept.SelectedValue != "")
        {
            al.Add("a.ReqDept='" + ddlReqDept.SelectedValue + "'");
        }
        else
        {
            //如果检查科室没有选择而申请窗口是病房医生工作站时，则默认只显示本病区的科室
            if (ddlReqDept.SelectedValue == "" && hidMode.Value.ToUpper() == "INURSE")
            {
                al.Add("(a.ReqDept in (select DeptCode from G_B_Dept_VS_Ward where WardCode ='" + Session["DeptID"].ToString() + "' )) ");
            }
        }
        if (hidReqDoctor.Value != "")
        {
            al.Add("a.ReqDoctor='" + SqlText(hidReqDoctor.Value) + "'");
        }
        // Workstation mode filters on the disabled dropdown, which always holds the session
        // department. Other modes filter on hidDeptID only when it is non-empty.
        if (hidMode.Value == "")
        {
            if (ddlPerformDept.SelectedValue != "")
            {
                al.Add("a.PerformDept='" + ddlPerformDept.SelectedValue + "'");
            }
        }
        else
        {
            ///如果是从各个工作站发送过来的申请，而且执行科室不为空，则按执行科室进行过滤将申请发送过来的科室的申请显示出来
            if (hidDeptID.Value != "")
            {
                al.Add("a.PerformDept='" + SqlText(hidDeptID.Value) + "'");
            }
        }

        if (txtPatientID.Text.Trim() != "")
        {
            al.Add("a.PatientID='" + SqlText(txtPatientID.Text.Trim()) + "'");
        }
        if (txtName.Text.Trim() != "")
        {
            al.Add("a.Name='" + SqlText(txtName.Text.Trim()) + "'");
        }
        if (ddlExamClass.SelectedValue != "")
        {
            al.Add("a.ExamClass='" + ddlExamClass.SelectedValue + "'");
        }
        if (ddlExamSubClass.SelectedValue != "")
        {
            al.Add("a.ExamSubClass='" + ddlExamSubClass.SelectedValue + "'");
        }
        // "0" selects outpatients, whose AdmissionID is '0'; any other non-empty value selects
        // inpatients.
        if (ddlOutpInp.SelectedValue != "")
        {
            if (ddlOutpInp.SelectedValue == "0")
            {
                al.Add("a.AdmissionID='0'");
            }
            else
            {
                al.Add("a.AdmissionID<>'0'");
            }
        }
        if (ddlResultFlag.SelectedValue != "")
        {
            // On the doctor station, choosing status 1 also returns status 0 rows; every other
            // case matches the chosen status exactly.
            if (hidMode.Value.ToUpper() == "IDOCT" && ddlResultFlag.SelectedValue == "1")
            {
                al.Add("(a.ResultFlag='1' or a.ResultFlag='0')");
            }
            else
            {
                al.Add("a.ResultFlag='" + ddlResultFlag.SelectedValue + "'");
            }
        }
        ///工作站模式下，状态为6、7、0的申请只有在未收费时才显示
        if (hidMode.Value == "")
        {
            // In workstation mode status 0 is excluded outright, unlike the other modes.
            al.Add("(a.ResultFlag not in(6,7,0) or (a.ResultFlag  in(6,7) and a.BillFlag=0))");
        }
        ///其他模式下，状态为6、7的申请只有在未收费时才显示，病房模式下只显示住院病人的申请
        else
        {
            al.Add("(a.ResultFlag not in(6,7) or (a.ResultFlag  in(6,7) and a.BillFlag=0))");
            if (hidMode.Value.ToUpper() == "INURSE")
            {
                al.Add("a.AdmissionID<>'0'");
            }
        }


        // A null ApplyHospitalID counts as the session hospital. For example, with sesHID "H1" and
        // "本医院" selected, a row with no ApplyHospitalID becomes 'H1'='H1' and is listed.
        string strWhere = "isnull(a.ApplyHospitalID,'" + sesHID + "')='" + ddlOrganizationName.SelectedValue + "'";
        al.Add(strWhere);

        // An empty or null result still binds, with a null source, so rows from the previous
        // search are cleared.
        DataTable dt = BLL.Exam.Exam_base.Get_ExamApply(al);
        if (dt != null && dt.Rows.Count > 0)
        {
            gvInfo.DataSource = dt;
            gvInfo.DataBind();
        }
        else
        {
            gvInfo.DataSource = null;
            gvInfo.DataBind();
        }

    }
    /// <summary>
    /// 处理执行单的删除、取消
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvInfo_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string strOpeType = e.CommandName.ToString();
        ///处理删除
        if (strOpeType == "cmdDel")
        {
            // The command source's grandparent is taken as its GridViewRow. The exam number is
            // read from cell 6, so this depends on the grid's column order.
            GridViewRow gvr = (GridViewRow)((Control)e.CommandSource).Parent.Parent;
            string ExamNo = gvr.Cells[6].Text;
            ///先获得病人ID、住院ID、医嘱号、处方号、就诊号
            ArrayList al = new ArrayList();
            // The request is reloaded by exam number to get the patient, admission, order,
            // prescription and visit IDs from its Chinese-named columns.
            al.Add("a.ExamNo='" + ExamNo + "'");
            al.Add("a.HospitalID='" + sesHID + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_ExamApply(al);
            string patientid = "";
            string admissionid = "";
            string orderno = "";
            string ordersubno = "";
            string orderstatus = "";
            string PrescriptionNo = "";
            string VisitID = "";
            if (dt != null && dt.Rows.Count > 0)
            {
                patientid = dt.Rows[0]["病人ID"].ToString();
                admissionid = dt.Rows[0]["住院ID"].ToString();
                orderno = dt.Rows[0]["医嘱号"].ToString();
                ordersubno = dt.Rows[0]["医嘱子号"].ToString();
                PrescriptionNo = dt.Rows[0]["处方号"].ToString();
                VisitID = dt.Rows[0]["就诊号"].ToString();

            }
            // Order status is looked up only when both order numbers are present; otherwise an
            // empty status is passed to Delete_Exam.
            if (orderno != "" && ordersubno != "")
            {
                al.Clear();
                al.Add("a.PatientID='" + patientid + "'");
                al.Add("a.AdmissionID='" + admissionid + "'");
                al.Add("a.OrderNo='" + orderno + "'");
                al.Add("a.OrderSubNo='" + ordersubno + "'");
                al.Add("a.HospitalID='" + sesHID + "'");
                dt = AdminBLL.Lab.LAB_base.Get_Order_Doctor(al);
                if (dt != null && dt.Rows.Count > 0)
                {
                    orderstatus = dt.Rows[0]["OrderStatus"].ToString();
                }
            }
            try
            {
                // On success the list is re-queried and a message shown. If the delete returns
                // false on the doctor station with order status "4", an explanation is shown
                // instead; any other false result leaves lblMsg unchanged.
                if (BLL.Exam.Exam_base.Delete_Exam(ExamNo, sesHID, patientid, admissionid, hidMode.Value, orderstatus, PrescriptionNo, VisitID, orderno, ordersubno))
                {
                    Get_ExamApply();
                    lblMsg.Text = "删除成功！";
                }
                //医生站下医嘱已经执行时提示不能删除
                else if (hidMode.Value == "iDOCT" && orderstatus == "4")
                {
                    lblMsg.Text = "该申请对应的医嘱已经执行，不能删除！";
                }
            }
            catch (Exception ex)
            {
                ErrorManager clsErr = new ErrorManager();
                // Any exception during the delete sends the user to the error page with the
                // exception message.
                clsErr.GoToErrorPage(1, ex.Message);
            }

        }
        ///处理取消申请
        if (strOpeType == "cmdCancel")
        {
            // Cancel uses the same row lookup and cell 6 exam number. It also passes the exam
            // class and the session worker to Exam_Cancel.
            GridViewRow gvr = (GridViewRow)((Control)e.CommandSource).Parent.Parent;
            string ExamNo = gvr.Cells[6].Text;
            try
            {
                ///取出病人ID、住院ID、处方号、就诊号、检查类别
                ArrayList al = new ArrayList();
                al.Add("a.ExamNo='" + ExamNo + "'");
                al.Add("a.HospitalID='" + sesHID + "'");
                DataTable dt = BLL.Exam.Exam_base.Get_ExamApply(al);
                string patientid = "";
                string admissionid = "";
                string PrescriptionNo ="";
                string VisitID = "";
                string ExamClass = "";
                if (dt != null && dt.Rows.Count > 0)
                {
                    patientid = dt.Rows[0]["病人ID"].ToString();
                    admissionid = dt.Rows[0]["住院ID"].ToString();
                    PrescriptionNo = dt.Rows[0]["处方号"].ToString();
                    VisitID = dt.Rows[0]["就诊号"].ToString();
                    ExamClass = dt.Rows[0]["检查类别"].ToString();
                }
                if (BLL.Exam.Exam_base.Exam_Cancel(ExamNo, patientid, sesHID, admissionid, WorkerID, PrescriptionNo, VisitID,ExamClass))
                {
                    Get_ExamApply();
                    lblMsg.Text = "取消成功！";
                }
            }
            catch (Exception ex)
            {
                ErrorManager clsErr = new ErrorManager();
                clsErr.GoToErrorPage(1, ex.Message);
            }

        }

    }
    /// <summary>
    /// 在绑定行时控制各按钮的显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Controls are looked up for every row type, but they are only used inside the DataRow
        // branch below.
        HtmlImage imgbtnMyIcon = e.Row.FindControl("btnEdit") as HtmlImage;
        ImageButton btnDele = e.Row.FindControl("btnDele") as ImageButton;
        HtmlImage btnConfirm = e.Row.FindControl("btnConfirm") as HtmlImage;
        Control btnPrint = e.Row.FindControl("btnPrint");
        ImageButton btnCancel = e.Row.FindControl("btnCancel") as ImageButton;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //此处进行各种按钮的控制
            //判断医生站和工作站
            if (hidMode.Value == "")
            {
                //根据预交金预警进行颜色显示
                HiddenField fee = (HiddenField)e.Row.Cells[1].FindControl("Hidden_FeeFlag");
                if (fee != null)
                {
                    // A negative value in the hidden fee field colours cell 1 red.
                    if (double.Parse(fee.Value) < 0)
                    {
                        e.Row.Cells[1].Style.Add(HtmlTextWriterStyle.BackgroundColor, "red");
                    }
                }

                // Edit is offered only when cell 20 reads "未收费", the status in cell 18 does not
                // contain "报告", and the rights include ",申请修改,".
                if (e.Row.Cells[20].Text.Trim() == "未收费" && !e.Row.Cells[18].Text.Trim().Contains("报告"))
                {
                    if (strRights.IndexOf(",申请修改,") >= 0)
                    {
                        imgbtnMyIcon.Visible = true;
                    }
                    else
                    {
                        imgbtnMyIcon.Visible = false;
                    }
                    
                }
                else
                {
                    imgbtnMyIcon.Visible = false;
                }
                // Delete needs an unpaid request in status "申请" or "收到申请", plus the ",申请删除,"
                // right.
                if (e.Row.Cells[20].Text.Trim() == "未收费")
                {
                    if (e.Row.Cells[18].Text.Trim() == "申请" || e.Row.Cells[18].Text.Trim() == "收到申请")
                    {
                        if (strRights.IndexOf(",申请删除,") >= 0)
                        {
                            btnDele.Visible = true;
                        }
                        else
                        {
                            btnDele.Visible = false;
                        }
                        
                    }
                    else
                    {
                        btnDele.Visible = false;
                    }
                }
                else
                {
                    btnDele.Visible = false;
                }
                // Cancel always needs a paid request in status "申请" or "收到申请". The ",申请删除," right
                // is checked only when cell 23 is not "0".
                if (e.Row.Cells[23].Text != "0")
                {
                    if (e.Row.Cells[20].Text.Trim() == "已收费")
                    {
                        if (e.Row.Cells[18].Text.Trim() == "申请" || e.Row.Cells[18].Text.Trim() == "收到申请")
                        {
                            if (strRights.IndexOf(",申请删除,") >= 0)
                            {
                                btnCancel.Visible = true;
                            }
                            else
                            {
                                btnCancel.Visible = false;
                            }
                           
                        }
                        else
                        {
                            btnCancel.Visible = false;
                        }
                    }
                    else
                    {
                        btnCancel.Visible = false;
                    }
                }
                else
                {
                    if (e.Row.Cells[20].Text.Trim() == "已收费")
                    {
                        if (e.Row.Cells[18].Text.Trim() == "申请" || e.Row.Cells[18].Text.Trim() == "收到申请")
                        {
                            btnCancel.Visible = true;
                        }
                        else
                        {
                            btnCancel.Visible = false;
                        }
                    }
                    else
                    {
                        btnCancel.Visible = false;
                    }
                }

                // && binds tighter than ||, so Confirm shows either for an unpaid request not in
                // "取消", or for any request in "申请" or "收到申请". For example, a paid request in "申请"
                // still shows Confirm.
                if (e.Row.Cells[20].Text.Trim() == "未收费" && e.Row.Cells[18].Text.Trim() != "取消" || e.Row.Cells[18].Text.Trim() == "申请" || e.Row.Cells[18].Text.Trim() == "收到申请")
                {
                    btnConfirm.Visible = true;
                }
                else
                {
                    btnConfirm.Visible = false;
                }
            }
            //医生工作站
            if (hidMode.Value == "iDOCT")
            {
                btnConfirm.Visible = false;
                btnCancel.Visible = false;
                this.TitleTool1.Clear();
                this.TitleTool1.Add("检查申请修改", "");

                //未收费且为申请、收到申请或未校对状态时显示修改按钮
                if (e.Row.Cells[20].Text.Trim() == "未收费")
                {
                    if (e.Row.Cells[18].Text.Trim() == "申请" || e.Row.Cells[18].Text.Trim() == "收到申请"||e.Row.Cells[18].Text.Trim()=="未校对")
                    {
                        imgbtnMyIcon.Visible = true;
                    }
                    else
                    {
                        imgbtnMyIcon.Visible = false;
                    }
                }
                else
                {
                    imgbtnMyIcon.Visible = false;
                }
                //未收费且为申请、收到申请或未校对状态时显示删除按钮
                if (e.Row.Cells[20].Text.Trim() == "未收费")
                {
                    if (e.Row.Cells[18].Text.Trim() == "申请" || e.Row.Cells[18].Text.Trim() == "收到申请" || e.Row.Cells[18].Text.Trim() == "未校对")
                    {
                        btnDele.Visible = true;
                    }
                    else
                    {
                        btnDele.Visible = false;
                    }

                }
                else
                { 
                    btnDele.Visible = false;
                }
            } 
        }

    }
    /// <summary>
    /// 列表绑定完成后的处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvInfo_DataBound(object sender, EventArgs e)
    {

        // After a bind that produced rows, the first control inside the grid's child control is
        // set visible.
        if (gvInfo.Rows.Count != 0)
        {
            Control objControlField = (Control)gvInfo.Controls[0];
            int ccount = objControlField.Controls.Count;
            objControlField.Controls[0].Visible = true;
        }
    }
    /// <summary>
    /// 绑定检查检验类别
    /// </summary>
    protected void Bind_GBExamLisClass()
    {
        // Only classes with ExamLisFlag 0 are listed. The "请选择" item with an empty value lets
        // Get_ExamApply skip the class filter.
        ArrayList al = new ArrayList();
        al.Add(" ExamLisFlag=0 ");
        al.Add("HospitalID='" + sesHID + "'");
        DataTable dt = BLL.Exam.Exam_base.Get_GBExamLisClass(al);
        ddlExamClass.DataSource = dt;
        ddlExamClass.DataTextField = "ExamClass";
        ddlExamClass.DataValueField = "ExamClass";
        ddlExamClass.DataBind();
        ddlExamClass.Items.Insert(0, new ListItem("请选择", ""));

    }
    /// <summary>
    /// 绑定检查项目分类
    /// </summary>
    protected void Bind_GBExam_SubClass()
    {
        ArrayList al = new ArrayList();
        al.Add("HospitalID='" + sesHID + "'");
        DataTable dt = BLL.Exam.Exam_base.Get_GBExam_SubClass(al);
        ddlExamSubClass.DataSource = dt;
        ddlExamSubClass.DataTextField = "ExamSubClass";
        ddlExamSubClass.DataValueField = "ExamSubClass";
        ddlExamSubClass.DataBind();
        ddlExamSubClass.Items.Insert(0, new ListItem("请选择", ""));
    }
    /// <summary>
    /// 绑定申请科室
    /// </summary>
    protected void BindReDept()
    {
        ArrayList al = new ArrayList();
        // The request-department list is limited by ClinicFlag 1 or 2, OutInFlag 2 or 3, and the
        // session hospital.
        al.Add("ClinicFlag in (1,2)");
        al.Add("OutInFlag in (2,3)");
        al.Add("HospitalID='" + sesHID + "'");
        DataTable dt = BLL.Admin.Dept.GetDeptInfo(al);
        if (dt != null && dt.Rows.Count > 0)
        {
            ddlReqDept.DataSource = dt;
            ddlReqDept.DataTextField = "DeptName";
            ddlReqDept.DataValueField = "DeptID";
            ddlReqDept.DataBind();
            ddlReqDept.Items.Insert(0, new ListItem("请选择", ""));
        }
    } 
    protected void BindReWardDept()
    {
        ArrayList al = new ArrayList();
        al.Add("( DeptID in (select DeptCode from G_B_Dept_VS_Ward where WardCode ='" + Session["DeptID"].ToString() + "' ) )");
        al.Add("HospitalID='" + sesHID + "'");
        DataTable dt = BLL.Admin.Dept.GetDeptInfo(al);
        // When nothing matches, the list stays empty and its SelectedValue is empty. Get_ExamApply
        // then applies the ward subquery instead of a single department.
        if (dt != null && dt.Rows.Count > 0)
        {
            ddlReqDept.DataSource = dt;
            ddlReqDept.DataTextField = "DeptName";
            ddlReqDept.DataValueField = "DeptID";
            ddlReqDept.DataBind();
            ddlReqDept.Items.Insert(0, new ListItem("请选择", ""));
        }
    } 

    /// <summary>
    /// 分页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new index is stored in view state so btn_Refresh_Click can restore the page after
        // re-querying.
        gvInfo.PageIndex = e.NewPageIndex;
        Get_ExamApply();
        gvInfo.PageIndex = e.NewPageIndex;
        this.ViewState["pageindex"] = e.NewPageIndex;
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Re-runs the query with the current form values.
        Get_ExamApply();
    }
    /// <summary>
    /// 对刷新控件的Click事件进行处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Refresh_Click(object sender, EventArgs e)
    {
        Get_ExamApply();

        // With no stored index, the page returns to the first page.
        if (this.ViewState["pageindex"] == null)
        {
            gvInfo.PageIndex = 0;
        }
        else
        {
            gvInfo.PageIndex = Convert.ToInt32(this.ViewState["pageindex"].ToString());
        }
    }
}
}
