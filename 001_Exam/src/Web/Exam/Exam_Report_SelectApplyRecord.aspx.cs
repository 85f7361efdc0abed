/*
 * Searches exam application records of the logged-in hospital whose ResultFlag is at least 4 and
 * not 7 or 9. The performing department is fixed to the user's session department. The first
 * request defaults the date range to the current month, binds the grid and fills the exam-class
 * list. Later searches, paging and sorting all go through selInfo, which rebuilds the condition
 * from every filter control and hands it to gvInfoDataBind. Client script calls
 * Get_GBExam_SubClass to fill the subclass list for a chosen class.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI.WebControls;
namespace Web.Exam
{
    public partial class Exam_Report_SelectApplyRecord : System.Web.UI.Page
    {
        #region "局部变量"
        private string strHospitalID = "";
        public string strCondition = "";
        #endregion
        #region "页面事件"

        protected void Page_Load(object sender, EventArgs e)
        {
            // Marks the response as already expired so the browser refetches the list.
            Response.Expires = -1;
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_SelectApplyRecord));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;
            // Overwritten from the session on every request and made read-only, so the
            // performing-department filter is always the user's own department.
            txt_PerformDept.Text = Session["DeptName"].ToString();
            hid_PerformDept.Value = Session["DeptID"].ToString();
            txt_PerformDept.ReadOnly = true;
            if (!IsPostBack)
            {
               
                //默认申请开始时间为本月第一天
                DateTime searthTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                // The start is the first day of the current month at 00:00:00 and the end is now,
                // both formatted "yyyy-MM-dd HH:mm:ss".
                txt_StartDate.Text = searthTime.ToString("yyyy-MM-dd HH:mm:ss");
                txt_EndDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The base clause must match the one in selInfo so that the first page and later
                // searches return the same kind of records. Here only the dates and the performing
                // department are added, and both date checks always pass because the boxes were
                // just filled.
                string temp = " where a.HospitalID='" + strHospitalID + "' and a.ResultFlag  >=4  and a.ResultFlag<>'7' and a.ResultFlag<>'9' ";
                if (txt_StartDate.Text != "")
                {
                    temp += " and a.ReqDate>= '" + txt_StartDate.Text.Trim() + "' ";
                }
                if (txt_EndDate.Text != "")
                {
                    temp += " and a.ReqDate<= '" + txt_EndDate.Text.Trim() + "' ";
                }
                if (hid_PerformDept.Value != "")
                {
                    temp += " and a.PerformDept= '" + hid_PerformDept.Value + "' ";
                }
                gvInfoDataBind(temp);
                // Filled only on first load; view state keeps the items across postbacks.
                Bind_GBExamLisClass();
            }
        }
        //绑定数据
        protected void Bind_GBExamLisClass()
        {
            ArrayList al = new ArrayList();
            al.Add("HospitalID='" + strHospitalID + "'");
            // Only classes with ExamLisFlag 0 are offered. The inserted first item has an empty
            // value, which selInfo reads as "no class filter".
            al.Add("ExamLisFlag = 0");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExamLisClass(al);
            ddl_ExamClass.DataSource = dt;
            ddl_ExamClass.DataTextField = "ExamClass";
            ddl_ExamClass.DataValueField = "ExamClass";
            ddl_ExamClass.DataBind();
            ddl_ExamClass.Items.Insert(0, new System.Web.UI.WebControls.ListItem("请选择", ""));
        }
        [AjaxPro.AjaxMethod()]
        public DataTable Get_GBExam_SubClass(string strExamClass, string strHospitalID)
        {
            ArrayList al = new ArrayList();
            // Both values come from the client, so both are quote-escaped.
            al.Add("HospitalID='" + SqlEscape(strHospitalID) + "'");
            al.Add("ExamClass='" + SqlEscape(strExamClass) + "'");
              DataTable dt = BLL.Exam.Exam_base.Get_GBExam_SubClass(al);
              return dt;
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
        #region "GridView事件"
        private void gvInfoDataBind(string strCondition)
        {
            DataTable dt = null;
            dt = BLL.Exam.Exam_Report.GetExamApplyList(strCondition);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataView dataView1 = dt.DefaultView;
                if (ViewState["SortExpression"] != null)
                {
                    string sortString = ViewState["SortExpression"].ToString() + " " + ViewState["SortDirection"].ToString();
                    dataView1.Sort = sortString;
                }
                gvInfo.DataSource = dataView1;
                gvInfo.DataBind();
            }
            else
            {
                gvInfo.DataSource = null;
                gvInfo.DataBind();
            }
        }
        protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvInfo.PageIndex = e.NewPageIndex;
            // Paging rebuilds the condition from the current control values. Filters typed since
            // the last search therefore take effect on page change too.
            selInfo();

        }
        protected void gvInfo_Sorting(object sender, GridViewSortEventArgs e)
        {
            ViewState["SortExpression"] = e.SortExpression;
            if (ViewState["SortDirection"] == null)
            {
                ViewState["SortDirection"] = "asc";
            }
            else if (ViewState["SortDirection"].ToString() == "asc")
            {
                ViewState["SortDirection"] = "desc";
            }
            else
            {
                ViewState["SortDirection"] = "asc";
            }
            selInfo();
        }
        protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Every cell except the last gets the double-click handler. There is no row-type
            // check, so header and footer cells get it as well.
            for (int i = 0; i < e.Row.Cells.Count - 1; i++)
            {
                e.Row.Cells[i].Attributes.Add("ondblclick", "TR_ondblclick()"); //双击进入报告修改
                e.Row.Cells[i].Style.Value = "cursor:hand";
                e.Row.Cells[i].ToolTip = "双击进入报告修改";
            }

            //添加事件

            if (e.Row.Cells.Count > 1)
            {
                // The first cell also reacts to a single click.
                e.Row.Cells[0].Attributes.Add("onclick", "TR_ondblclick()"); //单击进入报告修改
                e.Row.Cells[0].Style.Value = "cursor:hand";
                e.Row.Cells[0].ToolTip = "点击进入报告修改";
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Assumes data rows have at least eight cells; cell 7 is kept from wrapping.
                e.Row.Cells[7].Attributes.Add("style", "word-break:keep-all;word-wrap:normal");

            }

        }
        protected void gvInfo_DataBound(object sender, EventArgs e)
        {
   
        }

        protected void selInfo()
        {
            // Each filter is appended only when non-empty. Department, doctor, class, subclass and
            // status use equality, while patient ID and name match any substring. For example,
            // name "Li" adds a.Name like '%Li%'.
            strCondition = " where a.HospitalID='" + strHospitalID + "' and a.ResultFlag  >=4 and a.ResultFlag<>'7' and a.ResultFlag<>'9' ";
            if (txt_StartDate.Text != "")
            {
                strCondition += " and a.ReqDate>= '" + SqlEscape(txt_StartDate.Text.Trim()) + "' ";
            }
            if (txt_EndDate.Text != "")
            {
                strCondition += " and a.ReqDate<= '" + SqlEscape(txt_EndDate.Text.Trim()) + "' ";
            }
            if (hid_ReqDept.Value != "")
            {
                strCondition += " and a.ReqDept= '" + SqlEscape(hid_ReqDept.Value) + "' ";
            }
            if (hid_ReqDoctor.Value != "")
            {
                strCondition += " and a.ReqDoctor= '" + SqlEscape(hid_ReqDoctor.Value) + "' ";
            }
            if (hid_PerformDept.Value != "")
            {
                strCondition += " and a.PerformDept= '" + SqlEscape(hid_PerformDept.Value) + "' ";
            }
            if (txt_PatientID.Text != "")
            {
                strCondition += " and a.PatientID like '%" + SqlEscape(txt_PatientID.Text) + "%' ";
            }
            if (txt_PatientName.Text != "")
            {
                strCondition += " and a.Name like '%" + SqlEscape(txt_PatientName.Text) + "%' ";
            }
            if (ddl_ExamClass.SelectedValue != "")
            {
                strCondition += " and a.ExamClass = '" + SqlEscape(ddl_ExamClass.SelectedValue) + "' ";
            }
            if (ddl_ExamSubClass.SelectedValue != "")
            {
                strCondition += " and a.ExamSubClass = '" + SqlEscape(ddl_ExamSubClass.SelectedValue) + "' ";
            }
            if (ddl_ResultStatus.SelectedValue != "")
            {
                // The status is ANDed with the base range. Choosing 7, 9 or a value below 4
                // therefore returns no rows.
                strCondition += " and a.ResultFlag = '" + SqlEscape(ddl_ResultStatus.SelectedValue) + "' ";
            }
            gvInfoDataBind(strCondition);
        }
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            // Searches with whatever the filter controls currently hold.
            selInfo();
        }

        #endregion

    }
}
