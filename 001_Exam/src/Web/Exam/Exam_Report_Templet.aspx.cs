/*
 * Serves the exam report template maintenance page. The first load fills the exam class drop-down
 * from the session's department and hospital, and AjaxPro methods registered in Page_Load let
 * client script fetch subclasses and insert or update templates. The insert and update methods
 * ignore the hospitalID the client sends, use the session's hospital instead, and return false
 * when there is none. An update finds its row by the old class, subclass, section, name and the
 * session hospital, each quote-escaped by SqlText.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Web.Exam
{
    public partial class Exam_Report_Templet : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            TitleTool1.Add("检查报告模板维护", "");
            // Registration runs on every load so that the client proxy for the AjaxPro methods
            // below is emitted with the page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Report_Templet));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            if (!IsPostBack)
            {
                this.BindData();
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        public void BindData()
        {
            string HospitalID = Session["HospitalID"].ToString();
            // The hospital is copied into a hidden field so that client script can pass it back to
            // the Ajax calls.
            Hidden_HospitalID.Value = HospitalID;
            string deptName = Session["deptName"].ToString();
          
            this.DDL_ExamClass.DataSource = BLL.Exam.Exam_Report_Templet.Get_G_B_ExamLis_Class(deptName,HospitalID);
            this.DDL_ExamClass.DataTextField = "ExamClass";
            this.DDL_ExamClass.DataValueField = "ExamClass";
            this.DDL_ExamClass.DataBind();
            // The placeholder is inserted at index 0 after DataBind, because binding replaces the
            // list's items; its value "-1" marks that no class is chosen.
            this.DDL_ExamClass.Items.Insert(0, new ListItem("请选择", "-1"));
        }
        /// <summary>
        /// Ajax
        /// </summary>
        [AjaxPro.AjaxMethod]
        public DataTable Get_Get_G_B_Exam_SubClass(string examClass,string hospitalID)
        {
            // The hospitalID here comes from the client and is passed on unchanged, unlike in the
            // insert and update methods.
            return BLL.Exam.Exam_Report_Templet.Get_G_B_Exam_SubClass(examClass,hospitalID);
        }



        /// <summary>
        /// 插入模板
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public static bool Insert_Exam_Report_Templet(string examClass, string examSubClass, string reportSection, string templetName, string templetDescription, string templetCode, string phoneticCode, string wangCode, string hospitalID)
        {
            // The client-supplied hospital is replaced by the session's value before use.
            hospitalID = HisControl.HisLogin.SessionHospitalID();
            if (hospitalID == null)
            {
                return false;
            }
            Hashtable ht = new Hashtable();
            ht.Add("examClass", examClass);
            ht.Add("examSubClass", examSubClass);
            ht.Add("reportSection", reportSection);
            ht.Add("templetName", templetName);
            ht.Add("templetDescription", templetDescription);
            ht.Add("templetCode", templetCode);
            ht.Add("phoneticCode", phoneticCode);
            ht.Add("wangCode", wangCode);
            ht.Add("hospitalID", hospitalID);

            return BLL.Exam.Exam_Report_Templet.Insert_Exam_Report_Templet(ht);
        }


        /// <summary>
        /// 更新模板
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public static bool Update_Exam_Report_Templet(string examClass, string examSubClass, string reportSection, string templetName, string templetDescription, string templetCode, string phoneticCode, string wangCode, string hospitalID,
            string oldExamClass, string oldExamSubClass, string olderReportSection, string olderTempletName)
        {
            hospitalID = HisControl.HisLogin.SessionHospitalID();
            if (hospitalID == null)
            {
                return false;
            }
            // The where clauses use the old key values, each escaped by SqlText. A null old value
            // concatenates as an empty string, so its clause becomes e.g. examClass=''.
            string[] where = new string[] { "examClass='" + SqlText(oldExamClass) + "'", "examSubClass='" + SqlText(oldExamSubClass) + "'", "reportSection='" + SqlText(olderReportSection) + "'", "templetName='" + SqlText(olderTempletName) + "'", "hospitalID='" + SqlText(hospitalID) + "'" };

            // hospitalID is not among the new values; it appears only in the where clauses.
            Hashtable ht = new Hashtable();
            ht.Add("examClass", examClass);
            ht.Add("examSubClass", examSubClass);
            ht.Add("reportSection", reportSection);
            ht.Add("templetName", templetName);
            ht.Add("templetDescription", templetDescription);
            ht.Add("templetCode", templetCode);
            ht.Add("phoneticCode", phoneticCode);
            ht.Add("wangCode", wangCode);

            return BLL.Exam.Exam_Report_Templet.Update_Exam_Report_Templet(ht, where);
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes, e.g. O'Brien becomes O''Brien; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }




    }
}
