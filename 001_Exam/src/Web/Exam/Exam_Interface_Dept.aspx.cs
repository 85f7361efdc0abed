/*
 * Maintains the mapping between hospital departments and the two codes stored as DeptIDPacs and
 * DeptIDList. The grid is rebound on every request in Page_Load, filtered by the selected
 * department and by one of the two code boxes, chosen by the Source query value. Auto-mapping,
 * save and refresh are server buttons that rebind afterwards. Client script calls the AjaxPro
 * methods to delete a mapping or check whether one exists. Sort state is kept in ViewState.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Web.Exam
{
    public partial class Exam_Interface_Dept : System.Web.UI.Page
    {
        #region "局部变量"
        /// <summary>
        /// Read from the session on every request; used by GetCondition, auto-mapping and save.
        /// </summary>
        private string strHospitalID = "";
        public string strCondition = "";
        #endregion
        #region "页面事件"
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers the page type so client script can call the members marked AjaxMethod.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Interface_Dept));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;

            // Kept in a hidden field so GetCondition can compare it on every request.
            if (Request.QueryString["Source"] != null)
            {
                hid_Source.Value = Request.QueryString["Source"].ToString();
            }
            // Runs on every request, including postbacks, before the button and grid handlers. A
            // handler that changes data therefore binds the grid a second time.
            gvInfoDataBind();

        }
        /// <summary>
        /// 自动对照
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnBilingual_Click(object sender, EventArgs e)
        {
            // On success the grid is rebound so the new mappings appear; on failure only an alert
            // is written.
            if (BLL.Exam.Exam_Report.BilingualDept(strHospitalID))
            {
                Response.Write("<script>alert('自动对照成功！');</script>");
                gvInfoDataBind();
            }
            else
            {
                Response.Write("<script>alert('自动对照失败！');</script>");
            }
        }
        #endregion
        #region "GridView事件"
        private void gvInfoDataBind()
        {
            DataTable dt = null;
            string strConditionTemp = GetCondition();
            dt = BLL.Exam.Exam_Report.GetInterfaceDeptList(strConditionTemp);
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
        /// <summary>
        /// 拼接查询条件
        /// </summary>
        /// <returns></returns>
        private string GetCondition()
        {
            // Every query is scoped to the session hospital. Each filter is added only when its
            // input is non-empty. Only one code box is honoured, chosen case-insensitively by
            // Source: with Source "lab", department "D01" and list code "L9", the clause gets
            // a.DeptID='D01' and a.DeptIDList='L9', and any PACS code is ignored.
            string temp = "where a.HospitalID='" + strHospitalID + "' ";
            if (hid_DeptCode.Value.Trim() != "")
            {
                temp += " and a.DeptID='" + SqlEscape(hid_DeptCode.Value.Trim()) + "'";
            }
            if (txt_DeptIDPacs.Text.Trim() != "" && hid_Source.Value.ToUpper() == "EXAM")
            {
                temp += " and a.DeptIDPacs='" + SqlEscape(txt_DeptIDPacs.Text.Trim()) + "'";
            }
            if (txt_DeptIDList.Text.Trim() != "" && hid_Source.Value.ToUpper() == "LAB")
            {
                temp += " and a.DeptIDList='" + SqlEscape(txt_DeptIDList.Text.Trim()) + "'";
            }
            return temp;
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles single quotes so a value stays inside its literal, e.g. O'Neil becomes
            // O''Neil; null yields an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
        protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvInfo.PageIndex = e.NewPageIndex;
            gvInfoDataBind();

        }
        protected void gvInfo_Sorting(object sender, GridViewSortEventArgs e)
        {
            ViewState["SortExpression"] = e.SortExpression;
            // Same toggle as elsewhere: the first sort is ascending, later clicks alternate, and
            // the direction is shared across columns.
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
            gvInfoDataBind();
        }
        protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //添加事件

            if (e.Row.Cells.Count > 3)
            {
                // Applies to every row with more than three cells, with no row-type check. Cell 1
                // calls the client Modify() and cell 0 calls Delete().
                e.Row.Cells[1].Attributes.Add("onclick", "Modify()"); //单击修改对照
                e.Row.Cells[1].Style.Value = "cursor:hand";
                e.Row.Cells[1].ToolTip = "修改该项对照";

                e.Row.Cells[0].Attributes.Add("onclick", "Delete()"); 
                e.Row.Cells[0].Style.Value = "cursor:hand";
                e.Row.Cells[0].ToolTip = "删除该项对照";
            }
        }
        #endregion
        #region 自定义方法
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strDeptID"></param>
        /// <param name="strHospitalID"></param>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public bool DelBilingualDept(string strDeptID, string strHospitalID)
        {
            // The hospital comes from the session, not from the strHospitalID argument; without a
            // session hospital nothing is deleted and false is returned.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return false;
            }
            return BLL.Exam.Exam_Report.DelBilingualDept(strDeptID, strSessionHospitalID);
        }
        /// <summary>
        /// 判断该科室是否已被对照过
        /// </summary>
        /// <param name="strDeptID"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool IsExistBilingualDept(string strDeptID, string strHospitalID)
        {
            // Returns true only when the BLL call returns 0; any other count gives false. The
            // hospital here is the caller's argument.
            int intValue = BLL.Exam.Exam_Report.IsExistBilingualDept(strDeptID, strHospitalID);
            if (intValue == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            // Page_Load has already bound the grid, so this binds it again with the same
            // condition.
            gvInfoDataBind();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string strDeptID = hid_DeptCode.Value.Trim();
            string strDeptIDPacs = txt_DeptIDPacs.Text.Trim();
            string strDeptIDList = txt_DeptIDList.Text.Trim();
            // The flag is passed straight to the BLL. After a successful save it is reset to
            // "Insert" and the inputs are cleared, so the next save starts fresh; on failure the
            // inputs are kept.
            string strFlag = hid_Flag.Value;
            if (BLL.Exam.Exam_Report.SaveBilingualDept(strDeptID, strDeptIDPacs, strDeptIDList, strFlag, strHospitalID))
            {
                Response.Write("<script>alert('保存成功！');</script>");
                hid_DeptCode.Value = "";
                hid_DeptName.Value = "";
                txt_DeptName.Text = "";
                txt_DeptIDPacs.Text = "";
                txt_DeptIDList.Text = "";
                hid_Flag.Value = "Insert";
                gvInfoDataBind();
            }
            else
            {
                Response.Write("<script>alert('保存失败！');</script>");
            }
        }
    }
}
