/*
 * Lists inpatients who are still admitted, in a selectable grid, for an exam application. On the
 * first load Page_Load builds a list of SQL condition fragments from the query string and session
 * and saves it in ViewState. It then binds the grid with Get_PatInHospital. Paging reuses the
 * saved list, so the filter stays the same across postbacks. Row binding adds patient IDs and
 * click handlers for client script, and GetPatientMasterInfo lets that script fetch a patient's
 * details through AjaxPro.
 */
using System;
using System.Data;
using System.Collections;
using YYControls;

namespace Web.Exam
{
    public partial class Exam_Apply_Main_PatInHos : System.Web.UI.Page
    {
        private string ReqDeptID = "";                                                  //申请科室
        /// <summary>
        /// A new page object is made for each request, so numbering restarts at 0 on each bind.
        /// Rows get the ids 0, 1, 2 in grid order.
        /// </summary>
        private int rowIndex;                                                           //预览行索引
        private string sesHID = "";                                                     //医院标识
        /// <summary>
        /// Matched as a prefix against both patient ID and room/bed number.
        /// </summary>
        private string bedNo = "";                                                      //病床号或病人ID
        private string Nurse = "";                                                      //护士

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Expires = -1;
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Apply_Main_PatInHos));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            sesHID = Session["HospitalID"].ToString();
            this.hid_HospitalID.Value = sesHID;

            if (!IsPostBack)
            {
                ArrayList conInfoList = new ArrayList();
                if (Request.QueryString["ReqDeptID"] != null)
                {
                    ReqDeptID = Request.QueryString["ReqDeptID"].ToString();
                    conInfoList.Add("a.Dept='" + EscapeSql(ReqDeptID) + "'");
                }
                if (Request.QueryString["BedNo"] != null)
                {
                    bedNo = Request.QueryString["BedNo"].ToString().Trim();
                    // A value such as "12" matches patient IDs or bed numbers starting with 12.
                    conInfoList.Add("(a.PatientID like '" + EscapeSql(bedNo) + "%' or a.RoomBedNo like '" + EscapeSql(bedNo) + "%')");
                    // Outside ExamDept mode a bed search is also limited to the user's own
                    // department from session. With no Mode parameter, no such limit is added.
                    if (Request.QueryString["Mode"] != null && Request.QueryString["Mode"].ToString() != "ExamDept")
                    {
                        conInfoList.Add("a.Dept='" + Session["BelongToDeptID"].ToString() + "'");
                    }
                }
                if (Request.QueryString["Nurse"] != null)
                {
                    Nurse = Request.QueryString["Nurse"].ToString().Trim();
                    conInfoList.Add("(a.Nurse1='" + EscapeSql(Nurse) + "' or a.Nurse2='" + EscapeSql(Nurse) + "')");
                }
                // These three fragments are added on every first load: only patients with a
                // room/bed number, not discharged, and in the session's hospital.
                conInfoList.Add("a.RoomBedNo!=''");
                conInfoList.Add("a.dischargeflag=0");
                conInfoList.Add("a.HospitalID='" + sesHID + "'");
                // Kept in ViewState because the query string values are only read on the first
                // load. Paging needs the same conditions afterwards.
                ViewState["Conn"] = conInfoList;
                Get_PatInHospital(conInfoList);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string EscapeSql(string strValue)
        {
            // Doubles single quotes, e.g. O'Neil becomes O''Neil. Null becomes an empty string.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        /// <summary>
        /// 绑定病人信息
        /// </summary>
        protected void Get_PatInHospital(ArrayList al)
        {
            DataTable dt = BLL.Exam.Exam_Report.PatInHospital_GetInfo(al);
            if (dt != null && dt.Rows.Count > 0)
            {
                this.gvInfo.DataSource = dt;
                this.gvInfo.DataBind();
            }
            else
            {
                this.gvInfo.DataSource = null;
                this.gvInfo.DataBind();
            }
        }

        protected void gvInfo_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            this.gvInfo.PageIndex = e.NewPageIndex;
            // Empty if the page's ViewState was lost, since the cast yields null.
            this.Get_PatInHospital(ViewState["Conn"] as ArrayList);
        }

        protected void gvInfo_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                DataRowView dr = (DataRowView)e.Row.DataItem;
                // The patient ID and admission ID go on the row as custom attributes, so client
                // script can read the selected patient without another request.
                e.Row.Attributes.Add("PatientID", dr["PatientID"].ToString());
                e.Row.Attributes.Add("AdmissionID", dr["AdmissionID"].ToString());
                e.Row.Attributes.Add("id", rowIndex.ToString());
                e.Row.Attributes.Add("onClick", "ClickRowCss(" + rowIndex.ToString() + ");");
                e.Row.Attributes.Add("ondblclick", "SelBed()");
                rowIndex++;
            }
        }

        /// <summary>
        /// 获得病人基本信息
        /// </summary>
        /// <param name="strPatientID"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable GetPatientMasterInfo(string strPatientID, string strHospitalID)
        {
            // The hospital comes from session, not from the strHospitalID argument. Without a
            // session hospital the method returns null.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetPatientMasterInfo(strPatientID, strSessionHospitalID);
        }
    }
}
