/*
 * Maintains the mapping of hospital workers to their NamePacs and NameLis names. Every request
 * rebinds the grid from a condition built from the hidden worker ID, the name boxes and Source,
 * and the auto-map, refresh, save, paging and sorting handlers rebind again after they act.
 * hid_Flag picks insert or update in btnSave_Click and is set back to Insert after each success.
 * Two AjaxPro methods delete a mapping and check whether one exists.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using AjaxPro;

namespace Web.Exam
{
    public partial class Exam_Interface_Worker : System.Web.UI.Page
    {
        private string strHospitalID = "";
        public string strCondition = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Interface_Worker));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;
            if (Request.QueryString["Source"] != null)
            {
                // Source is compared upper-cased in GetCondition, so Lab and LAB both select the
                // NameLis filter.
                hid_Source.Value = Request.QueryString["Source"].ToString();
            }
            // Page_Load runs before postback event handlers, so handlers that change data bind the
            // grid a second time.
            gvInfoDataBind();

        }

        protected void btnBilingual_Click(object sender, EventArgs e)
        {
            // On success an alert script is written to the response and the grid is rebound; on
            // failure only the alert is written.
            if (BLL.Exam.Exam_Report.BilingualWorker(strHospitalID) == true)
            {
                Response.Write("<script>alert('自动对照成功！');</script>");
                this.gvInfoDataBind();
            }
            else
            {
                Response.Write("<script>alert('自动对照失败！');</script>");
            }
        }

        #region gvInfo绑定
        /// <summary>
        /// gvInfo绑定
        /// </summary>
        private void gvInfoDataBind()
        {
            string strCondition = this.GetCondition();
            DataTable dtInfo = BLL.Exam.Exam_Report.GetInterfaceWorkerList(strCondition);
            if (dtInfo != null && dtInfo.Rows.Count > 0)
            {
                DataView dvInfo = dtInfo.DefaultView;
                //排序
                if (ViewState["SortExpression"] != null)
                {
                    // E.g. expression WorkerID with direction desc gives the DataView sort
                    // WorkerID desc; gvInfo_Sorting always sets both keys together.
                    string sort = ViewState["SortExpression"].ToString() + " " + ViewState["SortDirection"].ToString();
                    dvInfo.Sort = sort;
                }
                gvInfo.DataSource = dvInfo;
                gvInfo.DataBind();
            }
            else
            {

                // Binding null clears the grid when no rows match.
                gvInfo.DataSource = null;
                gvInfo.DataBind();
            }
        }
        #endregion

        #region 获取查询条件
        private string GetCondition()
        {
            // Every condition is limited to the session hospital; further clauses are appended
            // with and.
            string strCondition = "where a.HospitalID='" + this.strHospitalID + "' ";
            if (hid_WorkerID.Value.Trim() != "")
            {
                // The worker ID filter is an exact match with quotes doubled.
                strCondition = strCondition + " and a.WorkerID='" + hid_WorkerID.Value.Trim().Replace("'", "''") + "'";
            }
            if (txt_NamePacs.Text.Trim() != "" && hid_Source.Value.ToUpper() == "EXAM")
            {
                // A name filter applies only for the matching Source, e.g. text Li with Source LAB
                // adds and a.NameLis like '%Li%'.
                strCondition = strCondition + " and a.NamePacs like '%" + txt_NamePacs.Text.Trim().Replace("'", "''") + "%'";
            }
            if (txt_NameLis.Text.Trim() != "" && hid_Source.Value.ToUpper() == "LAB")
            {
                strCondition = strCondition + " and a.NameLis like '%" + txt_NameLis.Text.Trim().Replace("'", "''") + "%'";
            }
            return strCondition;

        }
        #endregion

        #region 分页
        protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Paging keeps the current filter and sort, since the condition and ViewState are
            // reread on rebinding.
            gvInfo.PageIndex = e.NewPageIndex;
            this.gvInfoDataBind();
        }

        #endregion

        #region 排序
        protected void gvInfo_Sorting(object sender, GridViewSortEventArgs e)
        {

            // Sort keys live in ViewState so they survive paging and later postbacks.
            ViewState["SortExpression"] = e.SortExpression;
            // Direction is one value for all columns: the first click sorts asc, and each later
            // click flips it, even when a different column is chosen.
            if (ViewState["SortDirection"] == null)
            {
                ViewState["SortDirection"] = "asc";
            }
            else
            {
                if (ViewState["SortDirection"].ToString() == "asc")
                {
                    ViewState["SortDirection"] = "desc";
                }
                else
                {
                    ViewState["SortDirection"] = "asc";
                }
            }
            this.gvInfoDataBind();
        }

        #endregion

        #region 设置gvInfo显示样式

        protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count - 1; i++)
            {

            }
            // Rows with more than three cells get click handlers: cell 1 calls Modify() and cell 0
            // calls Delete().
            if (e.Row.Cells.Count > 3)
            {
                e.Row.Cells[1].Attributes.Add("onclick", "Modify()");
                e.Row.Cells[1].Style.Value = "cursor:hand";
                e.Row.Cells[1].ToolTip = "修改该项对照";
                e.Row.Cells[0].Attributes.Add("onclick", "Delete()");
                e.Row.Cells[0].Style.Value = "cursor:hand";
                e.Row.Cells[0].ToolTip = "删除该项对照";
            }

        }
        #endregion

        #region 刷新
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            this.gvInfoDataBind();
        }
        #endregion

        #region 保存

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string strWorkerID = hid_WorkerID.Value.Trim();
            string strWorkerName = txt_WorkerName.Text.Trim();
            string strNamePacs = txt_NamePacs.Text.Trim();
            string strNameLis = txt_NameLis.Text.Trim();
            string strFlag = hid_Flag.Value;
            // Insert first checks for an existing mapping of this worker in the session hospital;
            // a duplicate clears the form and rebinds without saving.
            if (strFlag == "Insert")
            {
                if (BLL.Exam.Exam_Report.IsExistBilingualWorker_New(strWorkerID, strHospitalID) == true)
                {
                    Response.Write("<script>alert('存在此工作人员对照信息！');</script>");
                    hid_WorkerID.Value = "";
                    txt_NamePacs.Text = "";
                    txt_NameLis.Text = "";
                    txt_WorkerName.Text = "";
                    // Resetting the flag to Insert makes the next save an insert unless hid_Flag
                    // is changed again.
                    hid_Flag.Value = "Insert";
                    this.gvInfoDataBind();
                }
                else
                {
                    if (BLL.Exam.Exam_Report.SaveBilingualWorker(strWorkerID, strWorkerName, strNamePacs, strNameLis, strFlag, strHospitalID) == true)
                    {
                        Response.Write("<script>alert('保存成功！');</script>");
                        hid_WorkerID.Value = "";
                        txt_NamePacs.Text = "";
                        txt_NameLis.Text = "";
                        txt_WorkerName.Text = "";
                        hid_Flag.Value = "Insert";
                        this.gvInfoDataBind();
                    }
                    else
                    {
                        Response.Write("<script>alert('保存失败！');</script>");
                    }
                }
            }
            else
            {
                // Any flag other than Insert is treated as an update, and the flag is passed on to
                // the business layer.
                if (BLL.Exam.Exam_Report.SaveBilingualWorker(strWorkerID, strWorkerName, strNamePacs, strNameLis, strFlag, strHospitalID) == true)
                {
                    Response.Write("<script>alert('修改成功！');</script>");
                    hid_WorkerID.Value = "";
                    txt_NamePacs.Text = "";
                    txt_NameLis.Text = "";
                    txt_WorkerName.Text = "";
                    hid_Flag.Value = "Insert";
                    this.gvInfoDataBind();
                }
                else
                {
                    // On failure the entered values stay in the form.
                    Response.Write("<script>alert('修改失败！');</script>");
                }

            }
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strWorkerID"></param>
        /// <param name="strHospitalID"></param>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public Boolean DelBilingualWorker(string strWorkerID, string strHospitalID)
        {
            // Uses the session hospital instead of the strHospitalID argument, and returns false
            // when there is none.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return false;
            }
            return BLL.Exam.Exam_Report.DelBilingualWorker(strWorkerID, strSessionHospitalID);
        }
        #endregion

        #region 判断是否存在对照信息
        /// <summary>
        /// 判断是否存在对照信息
        /// </summary>
        /// <param name="strWorkerID"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool IsExistBilingualWorker(string strWorkerID, string strHospitalID)
        {
            // The result of IsExistBilingualWorker_New is returned unchanged; the same call guards
            // inserts in btnSave_Click.
            return BLL.Exam.Exam_Report.IsExistBilingualWorker_New(strWorkerID, strHospitalID);
        }

        #endregion

    }
}
