/*
 * Shows one exam request's patient and request details, and its fee items in a paged grid.
 * Page_Load takes the hospital and doctor from the session and the exam number from the query
 * string. On the first load only, it fills the read-only text boxes through Get_ExamApply and
 * binds the grid through Get_ExamItem. A page change re-queries the items through Get_ExamItem, so
 * the grid data is never held between requests.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI.WebControls;
using AjaxPro;

namespace Web.Exam
{
    public partial class Exam_Apply_Manage_Fee : System.Web.UI.Page
    {
        private string ExamNo = "";     //检查单号
        private string sesHID = "";     //医院ID
        private string WorkerID = "";   //医生工号
        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            //医院ID
            sesHID = Session["HospitalID"].ToString();
            //医生工号
            WorkerID = Session["WorkerID"].ToString();
            //得到检查单号
            if (Request.QueryString["ExamNo"] != null)
            {
                // Without an ExamNo in the query the field stays empty, so both queries filter on
                // ExamNo=''.
                ExamNo = Request.QueryString["ExamNo"].ToString();
            }
            if (!IsPostBack)
            {
                //绑定检查申请信息
                this.Get_ExamApply();
                //绑定检查项目信息
                this.Get_ExamItem();
            }
        }
        /// <summary>
        /// 绑定检查申请信息
        /// </summary>
        protected void Get_ExamApply()
        {
            ArrayList alParams = new ArrayList();
            // Filters are passed as condition strings. The exam number has its single quotes
            // doubled, so O'1 becomes 'O''1' and stays inside its literal, and null is treated as
            // empty.
            alParams.Add("a.ExamNo='" + (ExamNo ?? "").Replace("'", "''") + "'");
            alParams.Add("a.HospitalID='" + sesHID + "'");
            //获取检查申请信息
            DataTable dtExamApply = BLL.Exam.Exam_base.Get_ExamApply(alParams);
            // If no request matches, the text boxes keep whatever they already hold. If several
            // match, only the first row is shown.
            if (dtExamApply != null && dtExamApply.Rows.Count > 0)
            {
                //病人姓名
                this.txtName.Text = dtExamApply.Rows[0]["姓名"].ToString();
                //性别
                this.txtSex.Text = dtExamApply.Rows[0]["性别"].ToString();
                //出生日期
                this.txtDateOfBirth.Text = dtExamApply.Rows[0]["出生日期"].ToString();
                //申请日期
                this.txtReqDate.Text = dtExamApply.Rows[0]["申请日期"].ToString();
                //申请科室
                this.txtReqDept.Text = dtExamApply.Rows[0]["申请科室"].ToString();
                //申请医生
                this.txtReqDoctor.Text = dtExamApply.Rows[0]["申请医生名称"].ToString();
                //执行科室
                this.txtPerformDept.Text = dtExamApply.Rows[0]["执行科室"].ToString();
                //病人ID
                this.txtPatientID.Text = dtExamApply.Rows[0]["病人ID"].ToString();
                //检查类别
                this.txtExamClass.Text = dtExamApply.Rows[0]["检查类别"].ToString();
                //检查子类别
                this.txtExamSubClass.Text = dtExamApply.Rows[0]["检查子类别"].ToString();
            }
        }
        /// <summary>
        /// 绑定检查项目信息
        /// </summary>
        protected void Get_ExamItem()
        {
            ArrayList alParams = new ArrayList();
            alParams.Add("ExamNo='" + (ExamNo ?? "").Replace("'", "''") + "'");
            alParams.Add("HospitalID='" + sesHID + "'");
            //获取检查项目信息
            DataTable dtExamItem = BLL.Exam.Exam_base.Get_ExamItem_Fee(alParams);
            // With no items, the else branch binds null so that a previously shown list is cleared
            // rather than left on screen.
            if (dtExamItem != null && dtExamItem.Rows.Count > 0)
            {
                this.gvInfo.DataSource = dtExamItem;
                this.gvInfo.DataBind();
            }
            else
            {
                this.gvInfo.DataSource = null;
                this.gvInfo.DataBind();
            }
        }

        protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new index must be set before rebinding, because Get_ExamItem fetches the full
            // item list again and the grid shows the page at PageIndex.
            this.gvInfo.PageIndex = e.NewPageIndex;
            this.Get_ExamItem();
        }
    }
}
