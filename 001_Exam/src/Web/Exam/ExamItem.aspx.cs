/*
 * Maintains the mapping between clinic exam items and LIS exam items for the hospital in the
 * session. Every request reads the hospital ID from session and rebinds the grid through
 * gvInfoDataBind. That method takes a where clause from GetCondition, built from hidden fields and
 * the name text box, and applies any sort kept in ViewState. Postback handlers cover automatic
 * mapping, searching, saving, paging and sorting, and rebind the grid after they succeed. Deleting
 * and the existence check are AjaxPro methods called from client script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using YYControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.Exam
{
    public partial class Exam_Interface_ExamItem : System.Web.UI.Page
    {
        #region 页面级变量
        /// <summary>
        /// Filled from Session["HospitalID"] on every Page_Load, so handlers and GetCondition
        /// always see the current session's hospital.
        /// </summary>
        private string strHospitalID = "";

        public string strCondition = "";
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            //注册所有AjaxMethod
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Interface_ExamItem));
            //Ajax方法--------结束

            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();

            // Throws if the session has no HospitalID, so this depends on ChkSession having dealt
            // with an expired login first.
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;
            // Binding runs on every request, postbacks included, before any event handler.
            // Handlers that change the filter, sort or data bind again afterwards.
            gvInfoDataBind();//绑定表格

            // On the first load the grid above is bound before this flag is set, so only the fixed
            // ExamLisFlag=1 filter applies. Later requests also add the a.ExamLisFlag='1' clause.
            if (!IsPostBack)//页面首次加载
            {
                hid_ExamLisFlag.Value = "1";
            }
        }


        /// <summary>
        /// 自动对照
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnBilingual_Click(object sender, EventArgs e)
        {
            // Rows returned here are clinic items that block automatic mapping. The alert below
            // says they have duplicate names.
            DataTable dt = BLL.Exam.Exam_Report.IsExit_ExamItem("E", strHospitalID);
            if (dt.Rows.Count > 0) 
            {
                string strClinicCode="";
                foreach (DataRow dr in dt.Rows)
                {
                    // Builds a comma-separated code list with a trailing comma, e.g. rows A1 and
                    // B2 give "A1,B2,". The Substring below trims it to "A1,B2".
                    strClinicCode = strClinicCode + dr["ClinicCode"].ToString() + ",";
                }
                Response.Write("<script>alert('诊疗项目代码为：" + strClinicCode.Substring(0, strClinicCode.Length - 1) + "！的诊疗项目维护有问题(有重复的名称)，请到诊疗项目维护处修改。');</script>");
                // Stops without mapping anything, so the items must be fixed in clinic item
                // maintenance first.
                return;
            }
            if (BLL.Exam.Exam_Report.BilingualExamItem(hid_ExamLisFlag.Value ,strHospitalID))
            {
                Response.Write("<script>alert('自动对照成功！');</script>");
                this.gvInfoDataBind();
            }
            else
            {
                Response.Write("<script>alert('自动对照失败！');</script>");
            }
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        private void gvInfoDataBind()
        {
            string strCondition = GetCondition();
            DataTable dtResult = BLL.Exam.Exam_Report.GetInterfaceExamItemList(strCondition);
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                DataView dv = dtResult.DefaultView;
                // SortExpression and SortDirection are always set together by gvInfo_Sorting. A
                // stored "ItemName" with "desc" gives the DataView sort "ItemName desc".
                if (this.ViewState["SortExpression"] != null)
                {
                    string sortExpression = this.ViewState["SortExpression"].ToString() + " " + this.ViewState["SortDirection"].ToString();
                    dv.Sort = sortExpression;
                }
                this.gvInfo.DataSource = dv;
                this.gvInfo.DataBind();
            }
            else
            {
                // Binding null clears the grid rather than leaving the rows from the last search
                // on screen.
                this.gvInfo.DataSource = null;
                this.gvInfo.DataBind();
            }
        }


        private string GetCondition()
        {
            // The hospital ID comes from session and is not passed through EscapeSql, while every
            // value taken from a page control below is.
            string strCondition = "where a.HospitalID='" + strHospitalID + "' and  ExamLisFlag=1 ";//条件
            if (hid_ClinicCode.Value != "")//生成查询条件
            {
                strCondition = strCondition + " and a.ItemID='" + EscapeSql(hid_ClinicCode.Value) + "'";
            }
            if (hid_ExamLisFlag.Value != "")
            {
                strCondition = strCondition + " and a.ExamLisFlag='" + EscapeSql(hid_ExamLisFlag.Value) + "'";
            }
            if (txt_ClinicName.Text.Trim() != "") 
            {
                // txt_ClinicName works as both the search box and the save field, so whatever is
                // typed there also narrows the grid with a LIKE '%name%' match.
                strCondition = strCondition + " and a.ItemName like '%" + EscapeSql(txt_ClinicName.Text.Trim()) + "%'";
            }
            return strCondition;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string EscapeSql(string strValue)
        {
            // Doubles each single quote so the value stays inside its quoted literal, e.g. O'Neil
            // becomes O''Neil. Null becomes an empty string.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        /// <summary>
        /// 分页操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvInfo_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            this.gvInfo.PageIndex = e.NewPageIndex;
            this.gvInfoDataBind();
        }

        /// <summary>
        /// 排序操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvInfo_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
        {
            this.ViewState["SortExpression"] = e.SortExpression;
            if (this.ViewState["SortDirection"] == null)
            {
                // The direction is kept once for all columns: each click flips it, even when the
                // new click is on a different column than the last one.
                this.ViewState["SortDirection"] = "asc";
            }
            else if (this.ViewState["SortDirection"].ToString() == "asc")
            {
                this.ViewState["SortDirection"] = "desc";
            }
            else
            {
                this.ViewState["SortDirection"] = "asc";
            }

            this.gvInfoDataBind();
        }

        protected void gvInfo_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.Cells.Count > 3)
            {
                // Cell 5 is styled as the modify action and cell 4 as the delete action. Only rows
                // with more than three cells are touched.
                e.Row.Cells[5].Style.Value = "cursor:hand";
                e.Row.Cells[5].ToolTip = "修改该项对照";

                e.Row.Cells[4].Style.Value = "cursor:hand";
                e.Row.Cells[4].ToolTip = "删除该项对照";
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            this.gvInfoDataBind();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            string strClinicCode = hid_ClinicCode.Value;
            string strClinicName = txt_ClinicName.Text;
            string strExamLisFlag = hid_ExamLisFlag.Value;
            string strExamItemIDLis = txt_ItemIDLis.Text.Trim();
            string strExamItemNameLis = txt_ItemNameLis.Text.Trim();
            // hid_Flag selects the save mode passed to SaveBilingualExamItem.
            string strFlag = hid_Flag.Value;

            if (BLL.Exam.Exam_Report.SaveBilingualExamItem(strClinicCode, strClinicName,strExamLisFlag,strExamItemIDLis,strExamItemNameLis,strHospitalID,strFlag))
            {
                Response.Write("<script>alert('保存成功！');</script>");
                // Clearing the inputs before rebinding also empties the name filter, so the grid
                // that follows shows every mapped item again.
                txt_ClinicName.Text = "";
                hid_ClinicCode.Value = "";
                txt_ItemIDLis.Text = "";
                txt_ItemNameLis.Text = "";
                // Resets the mode so the next save is an insert unless client script sets hid_Flag
                // again.
                hid_Flag.Value = "Insert";
                this.gvInfoDataBind();
            }
            else
            {
                Response.Write("<script>alert('保存失败！');</script>");
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strClinicCode"></param>
        /// <param name="strExamLisFlag"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public bool DelBilingualExamItem(string strClinicCode, string strExamLisFlag, string strHospitalID)
        {
            // The caller's hospital argument is replaced with the session value, so a delete only
            // reaches the logged-in hospital. A null session value returns false without calling
            // the BLL.
            strHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strHospitalID == null)
            {
                return false;
            }
            return BLL.Exam.Exam_Report.DelBilingualExamItem(strClinicCode, strExamLisFlag, strHospitalID);
        }


        /// <summary>
        /// 查询是否存在
        /// </summary>
        /// <param name="strClinicCode"></param>
        /// <param name="strExamLisFlag"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public bool IsExistBilingualExamItem(string strClinicCode, string strExamLisFlag, string strHospitalID) 
        {
            // Returns true when the count is zero, meaning no such mapping exists yet. Unlike the
            // delete method, this uses the hospital ID the caller passes in.
            int i = BLL.Exam.Exam_Report.IsExistBilingualExamItem(strClinicCode, strExamLisFlag, strHospitalID);
            if (i == 0)
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
    }
}
