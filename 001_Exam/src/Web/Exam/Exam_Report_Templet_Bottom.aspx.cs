/*
 * Lists the report templates of the logged-in hospital in a pageable grid and narrows them through
 * a parameterised search. Client script selects rows by index. It calls two static AjaxPro methods
 * to fetch or delete a template, and both act only when the supplied hospital ID matches the
 * session hospital. The hidden fields carry search values from the client and the hospital ID to
 * it.
 */
using System;
using System.Collections;
using BLL;
using System.Data;
namespace Web.Exam
{
    public partial class Exam_Report_Templet_Bottom : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_Templet_Bottom));
            if (!IsPostBack)
            {
                BindData();
            }
        }
        public void BindData()
        {
            // Without a session hospital the grid is left unbound and no error is raised.
            if (null != Session["HospitalID"])
            {
                string hospitalID = Session["HospitalID"].ToString();
                Hidden_HospitalID.Value = hospitalID;
                sgv1.DataSource = BLL.Exam.Exam_Report_Templet.Get_Exam_Report_Templet(hospitalID);
                sgv1.DataBind();
            }
        }
        protected void sgv1_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            // Set before rebinding so DataBind shows the requested page.
            sgv1.PageIndex = e.NewPageIndex;
            BindData();
        }

        /// <summary>
        /// 删除报告模版
        /// </summary>
        /// <param name="examClass">检查项目大类</param>
        /// <param name="examSubClass">检查项目subClass</param>
        /// <param name="reportSection">模版内容段落</param>
        /// <param name="templetName">检查报告模版</param>
        /// <param name="hospitalID">his医院唯一标识</param>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public static bool Delete_Exam_Report_Templet(string examClass, string examSubClass, string reportSection, string templetName, string hospitalID)
        {
            // A mismatched hospital returns false before any delete is attempted.
            if (!HisControl.HisLogin.IsSessionHospital(hospitalID))
            {
                return false;
            }
            // Each of the five values is quote-escaped and written as a column equality; the BLL
            // receives them as an array.
            string[] condition ={
                                  "examClass='" + SqlEscape(examClass) + "'",
                                  "examSubClass='" + SqlEscape(examSubClass) + "'",
                                  "reportSection='" + SqlEscape(reportSection) + "'",
                                  "templetName='" + SqlEscape(templetName) + "'",
                                  "hospitalID='" + SqlEscape(hospitalID) + "'"};

            return BLL.Exam.Exam_Report_Templet.Delete_Exam_Report_Templet(condition);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取报告模版内容
        /// </summary>
        /// <param name="examClass">检查项目大类</param>
        /// <param name="examSubClass">检查项目subClass</param>
        /// <param name="reportSection">模版内容段落</param>
        /// <param name="templetName">检查报告模版</param>
        /// <param name="hospitalID">his医院唯一标识（须为登录的医院）</param>
        /// <returns>报告模版内容；非登录的医院时为null</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public static DataTable Get_Exam_Report_Templet(string examClass, string examSubClass, string reportSection, string templetName, string hospitalID)
        {
            if (!HisControl.HisLogin.IsSessionHospital(hospitalID))
            {
                // Callers must handle null, which means the hospital did not match.
                return null;
            }
            return BLL.Exam.Exam_Report_Templet.Get_Exam_Report_Templet(examClass, examSubClass, reportSection, templetName, hospitalID);
        }

        protected void Btn_Search_Click(object sender, EventArgs e)
        {
            if (null != Session["HospitalID"])
            {
                string condition = "";
                ArrayList values = new ArrayList();
                // Placeholder numbers follow values.Count after each Add, so the names match array
                // positions. With class "CT" and phonetic code "X" set, the condition is " and
                // examClass = @p1 and phoneticCode like @p2" and the values are ["CT", "X%"]. The
                // template name matches a substring; the phonetic code matches a prefix.
                if (Hidden_ExamClass.Value != "") { values.Add(Hidden_ExamClass.Value); condition += " and examClass = @p" + values.Count; }
                if (Hidden_ExamSubClass.Value != "") { values.Add(Hidden_ExamSubClass.Value); condition += " and examSubClass = @p" + values.Count; }
                if (Hidden_TempletName.Value != "") { values.Add("%" + Hidden_TempletName.Value + "%"); condition += " and templetName like @p" + values.Count; }
                if (Hidden_PhoneticCode.Value != "") { values.Add(Hidden_PhoneticCode.Value + "%"); condition += " and phoneticCode like @p" + values.Count; }
                sgv1.DataSource = BLL.Exam.Exam_Report_Templet.Get_Exam_Report_Templet(Session["HospitalID"].ToString(), condition, values.ToArray());
                sgv1.DataBind();
            }
        }

        protected void sgv1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The row index counts within the current page only, so id and ClickRowCss refer
                // to the same position on that page.
                e.Row.Attributes.Add("id", e.Row.RowIndex.ToString());
                e.Row.Attributes.Add("onclick", "ClickRowCss(" + e.Row.RowIndex.ToString() + ")");
            }
        }
    }
}
