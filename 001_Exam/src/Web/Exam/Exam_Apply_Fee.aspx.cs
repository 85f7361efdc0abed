/*
 * Fee entry page for one exam request. On every request, Page_Load copies session worker and
 * department values and the query-string context (hospital, exam number, item, flags, performing
 * department) into fields and hidden fields. Only on the first load does it set defaults, bind
 * price classes, load the rounding rule, serialize the two department lists to JSON and put the
 * given performing department first in its list. When Flag is "2", it also builds the existing fee
 * rows as HTML in BillItem. GetFeeTypeProportion is exposed through AjaxPro for client script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AdminBLL;
using AjaxPro;
using AjaxControlToolkit;
using YYControls;
using BLL;
using System.Collections;
using System.Data;

namespace Web.Exam
{
    public partial class Exam_Apply_Fee : System.Web.UI.Page
    {
        /// <summary>
        /// Accumulates table-row HTML and is filled only by Get_ExamBillItem. Because that method
        /// appends, calling it twice in one request would duplicate the rows.
        /// </summary>
        public string BillItem = "";
        private string DeptID = "";//对应科室的ID
        private string PerformDeptName = "";//对应科室的名称
        private string WorkerID = "";
        private string WorkerName = "";
        private string ExamItemNo = "";
        private string sesHID = "";
        private string ExamNo = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request so the AjaxPro client proxy for GetFeeTypeProportion is
            // available to the page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Apply_Fee));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            hidOrderDeptID.Value = Session["DeptID"].ToString().Trim();
            hidOrderDeptName.Value = Session["DeptName"].ToString().Trim();

            WorkerID = Session["WorkerID"].ToString();
            WorkerName = Session["WorkerName"].ToString();
            // A HospitalID in the query string takes priority over the session. Every
            // hospital-scoped lookup below uses this sesHID.
            if (Request.QueryString["HospitalID"] != null)
            {
                sesHID = Request.QueryString["HospitalID"].ToString();
                hidHospitalID.Value = sesHID;
            }
            else
            {
                sesHID = Session["HospitalID"].ToString();
                hidHospitalID.Value = sesHID;
            }

            // txtExamNo is filled here on every request, before Get_ExamBillItem reads it.
            if (Request.QueryString["ExamNo"] != null)
            {
                ExamNo = Request.QueryString["ExamNo"].ToString();
                txtExamNo.Text = ExamNo;
            }
            if (Request.QueryString["ReqDeptName"] != null)
            {
                txtReqDept.Text = Request.QueryString["ReqDeptName"].ToString();
            }
            if (Request.QueryString["ReqDoctorName"] != null)
            {
                txtReqDoctor.Text = Request.QueryString["ReqDoctorName"].ToString();
            }

            if (Request.QueryString["ExamItemNo"] != null)
            {
                ExamItemNo = Request.QueryString["ExamItemNo"].ToString();
                txtExamItemNo.Text = ExamItemNo;
                hidExamItemNo.Value =ExamItemNo;
            }

            if (Request.QueryString["Info"] != null)
            {
                hidInfo.Value = Request.QueryString["Info"].ToString();
            }

            if (Request.QueryString["Flag"] != null)
            {
                hidFlag.Value = Request.QueryString["Flag"].ToString();
            }

            #region 执行科室
            // PerformDeptName and DeptID become the first item of ddlPerformDept. If either is
            // missing, that item's text or value is an empty string.
            if (Request.QueryString["PerformDeptName"] != null)
            {
                PerformDeptName = Request.QueryString["PerformDeptName"].ToString();
                hidPerformDeptName.Value = PerformDeptName;
            }
            if (Request.QueryString["DeptID"] != null)
            {
                DeptID = Request.QueryString["DeptID"].ToString();
            }
            #endregion

            if (!IsPostBack)
            {
                txtBillDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                // The operator box shows the worker's name, not the WorkerID.
                txtOperatorNo.Text = WorkerName;//2013-12-07 添加操作员
                BindClass();
                GetSystemMoney();
                SetDept();

                // Inserted after all other first-load binding, at index 0, so it is the item
                // selected by default.
                ddlPerformDept.Items.Insert(0, new ListItem(PerformDeptName,DeptID));
                
                if (hidFlag.Value == "2")
                {
                    Get_ExamBillItem();//修改费用录入下方的栏位
                }
            }
        }

        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取收入费用取舍规则
        /// </summary>
        public void GetSystemMoney(){
            try
            {
                System.Collections.Hashtable hash = BLL.Admin.Parameter.getParameterInfo("oBill", "", sesHID);
                string moneystr = hash["门诊收费舍入原则"].ToString();
                h_System_Money.Value = moneystr;
            }
            catch (Exception e)
            {
                throw new ApplicationException("系统友情提示：" + e.Message + "$\n" + e.InnerException, e);
            }
        }

        //绑定类别
        private void BindClass()
        {
            // Excludes class codes A, B and C. No placeholder item is added, so the first class is
            // selected by default.
            ArrayList strLstWhere2 = new ArrayList();
            strLstWhere2.Add("ClassCode not in ('A','B','C')");
            strLstWhere2.Add("HospitalID='" + SqlValue(sesHID) + "'");
            DataTable priceClass = BLL.Exam.Exam_Report.GetGBPriceClass(strLstWhere2);
            ddlPriceClass.DataSource = priceClass;
            ddlPriceClass.DataValueField = "ClassCode";
            ddlPriceClass.DataTextField = "ClassName";
            ddlPriceClass.DataBind();
        }

        /// <summary>
        /// Loads two department sets for this hospital with GetPerformDeptsSQL and stores each as
        /// JSON in a hidden field. An empty result stores an empty string instead of JSON, so the
        /// client has to handle "".
        /// </summary>
        public void SetDept()
        {           
            #region 药剂科
            ArrayList strLstWhere2 = new ArrayList();
            strLstWhere2.Add("HospitalID='" + SqlValue(sesHID) + "'");
            strLstWhere2.Add("ClinicFlag=4");
            strLstWhere2.Add("OutInFlag >1");
            strLstWhere2.Add("DrugFlag in ('2','3')");
            string sql2 = BLL.Exam.Exam_Report.GetPerformDeptsSQL(strLstWhere2);
            DataTable dt2 = DAL.CBase.myDataTable(sql2);
            dt2.TableName = "DrugDept";
            if (dt2.Rows.Count == 0)
            {
                this.hidDrugDept.Value = "";
            }
            else
            {
                string Dept2 = BLL.Exam.Exam_Report.DataTable2Json(dt2);
                this.hidDrugDept.Value = Dept2;
            }
            #endregion

            #region 门诊科室
            ArrayList strLstWhere3 = new ArrayList();
            strLstWhere3.Add("HospitalID='" + SqlValue(sesHID) + "'");
            strLstWhere3.Add("(ClinicFlag=1 or ClinicFlag=2)");
            strLstWhere3.Add("(OutInFlag=2 or OutInFlag=3)");
            string sql3 = BLL.Exam.Exam_Report.GetPerformDeptsSQL(strLstWhere3);
            DataTable dt3 = DAL.CBase.myDataTable(sql3);
            dt3.TableName = "ClinicDept";
            if (dt3.Rows.Count == 0)
            {
                this.hidClinicDept.Value = "";
            }
            else
            {
                string Dept3 = BLL.Exam.Exam_Report.DataTable2Json(dt3);
                this.hidClinicDept.Value = Dept3;
            }
            #endregion
        }

        /// <summary>
        /// 绑定申请项目单明细数据源
        /// </summary>
        /// <returns></returns>
        public string Get_ExamBillItem()
        {
            // Always filtered by the exam number. The item number narrows the rows to one item
            // only when the query string supplied it.
            ArrayList strLstWhere = new ArrayList();
            strLstWhere.Add("ExamNo='" + SqlValue(txtExamNo.Text.Trim()) + "'");
            if (ExamItemNo != "")
            {
                strLstWhere.Add("ExamItemNo='" + SqlValue(ExamItemNo) + "'");
            }
          
            DataTable dtExam_ApplyExpense = BLL.Exam.Exam_base.Get_ExamBillItem(strLstWhere);
            if (dtExam_ApplyExpense != null && dtExam_ApplyExpense.Rows.Count > 0)
            {
                for (int i = 0; i < dtExam_ApplyExpense.Rows.Count; i++)
                {
                    //绑定申请项目单明细数据源
                    string NewExamItemNo = dtExam_ApplyExpense.Rows[i]["项目序号"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["项目序号"].ToString();
                    string BillItemNo = dtExam_ApplyExpense.Rows[i]["费用项目序号"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["费用项目序号"].ToString();
                    string ItemClass = dtExam_ApplyExpense.Rows[i]["项目类别"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["项目类别"].ToString();
                    string ItemNo = dtExam_ApplyExpense.Rows[i]["项目代码"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["项目代码"].ToString();
                    string ItemName = dtExam_ApplyExpense.Rows[i]["项目名称"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["项目名称"].ToString();
                    string ItemSpec = dtExam_ApplyExpense.Rows[i]["项目规格"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["项目规格"].ToString();
                    string Amount = dtExam_ApplyExpense.Rows[i]["数量"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["数量"].ToString();
                    string Unit = dtExam_ApplyExpense.Rows[i]["单位"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["单位"].ToString();
                    string Price = dtExam_ApplyExpense.Rows[i]["单价"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["单价"].ToString();
                    string PerformDept = dtExam_ApplyExpense.Rows[i]["执行科室"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["执行科室"].ToString();
                    string Cost = dtExam_ApplyExpense.Rows[i]["费用"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["费用"].ToString();
                    string Fee = dtExam_ApplyExpense.Rows[i]["应收费用"].ToString() == "" ? "&nbsp;" : dtExam_ApplyExpense.Rows[i]["应收费用"].ToString();

                    //修改 删除图片添加小手
                    string Edit = "<img src='../Image/Gridbutton/dot_6.gif' style='cursor:hand' onclick='EditData();'/>";
                    // Both images call client functions with no arguments, so those functions have
                    // to find their row from the click context.
                    string Delete = "<img src='../Image/Gridbutton/delete.gif' style='cursor:hand' onclick='deleteData()'/>";
                    BillItem += "<tr align='center'><td>" + Edit + "</td><td>" + Delete + "</td><td>" + NewExamItemNo + "</td><td>" + BillItemNo + "</td><td style='display: none'>" + ItemClass + "</td><td>" + ItemName + "</td><td style='display: none'>" + ItemNo + "</td><td>" + ItemSpec + "</td><td>" + Amount + "</td><td>" + Unit + "</td><td>" + Price + "</td><td style='display: none'>" + PerformDept + "</td><td>" + Cost + "</td><td>" + Fee + "</td></tr>";
                }
            }
            return BillItem;
        }

        protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            
        }
        protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
        {
          
        }

        /// <summary>
        /// Callable from client script through AjaxPro; it returns the BLL table unchanged for the
        /// given fee type and hospital.
        /// </summary>
        [AjaxMethod]
        public DataTable GetFeeTypeProportion(string FeeType, string strHospitalID)
        {
            return AdminBLL.Lab.LAB_base.Get_FeeTypeProportion(FeeType, strHospitalID);
        }
    }
}
