/*
 * Sets up the search form for exam report handling. Dates default to the current month so far, and
 * the exam class list is bound for the session hospital. The Mode query value decides whether the
 * session department fills the requesting or the performing department. Sub-classes are loaded on
 * demand through an AjaxPro method that takes a class and a hospital ID.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL.Exam;
using HisControl;
using AjaxPro;

namespace Web.Exam
{
    public class Exam_Report_Dispose : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected Web.UserCtrl.TitleTool TitleTool1;
        protected TextBox txt_StartDate;
        protected TextBox txt_EndDate;
        protected TextBox txt_ReqDept;
        protected HiddenField hid_ReqDept;
        protected AjaxControlToolkit.AutoCompleteExtender act_OrderDept;
        protected TextBox txt_ReqDoctor;
        protected HiddenField hid_ReqDoctor;
        protected AjaxControlToolkit.AutoCompleteExtender act_Doctor;
        protected TextBox txt_Technician;
        protected HiddenField hid_Technician;
        protected AjaxControlToolkit.AutoCompleteExtender act_Technician;
        protected TextBox txt_StartDate2;
        protected TextBox txt_EndDate2;
        protected TextBox txt_PerformDept;
        protected HiddenField hid_PerformDept;
        protected AjaxControlToolkit.AutoCompleteExtender act_PerformDept;
        protected DropDownList ddl_ExamClass;
        protected DropDownList ddl_ExamSubClass;
        protected DropDownList ddl_ResultStatus;
        protected HiddenField hid_HospitalID;
        protected HiddenField hid_Mode;

        private string strHospitalID = "";
        public string strCondition = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(Exam_Report_Dispose));
            TitleTool1.Add("检查报告处理", "");

            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();

            // Runs on every request, postbacks included. The start is the first of the current
            // month at 00:00:00 and the end is now, so a load at 14:30 on the 15th gives the 1st
            // 00:00:00 to the 15th 14:30.
            DateTime mydate = DateTime.Now;
            DateTime firstDate = new DateTime(mydate.Year, DateTime.Now.Month, 1);
            txt_StartDate.Text = firstDate.ToString("yyyy-MM-dd HH:mm:ss");
            txt_EndDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;
            Bind_GBExamLisClass();

            if (Request.QueryString["Mode"] != null)
            {
                // The value is upper-cased before comparing, so doct or Doct also count as DOCT.
                // Any other value takes the performing-department branch, which also locks that
                // box; without Mode neither department is filled.
                hid_Mode.Value = Request.QueryString["Mode"].ToString().ToUpper();
                if (hid_Mode.Value == "DOCT")
                {
                    txt_ReqDept.Text = Session["DeptName"].ToString();
                    hid_ReqDept.Value = Session["DeptID"].ToString();
                }
                else
                {
                    txt_PerformDept.Text = Session["DeptName"].ToString();
                    hid_PerformDept.Value = Session["DeptID"].ToString();
                    txt_PerformDept.ReadOnly = true;
                }
            }

            // PatientID, AdmissionID and RoomBedNo must all be present for the requesting doctor
            // to be cleared and made editable.
            if (Request.QueryString["PatientID"] != null && Request.QueryString["AdmissionID"] != null && Request.QueryString["RoomBedNo"] != null)
            {
                txt_ReqDoctor.Text = "";
                txt_ReqDoctor.ReadOnly = false;
                hid_ReqDoctor.Value = "";
            }
        }

        protected void Bind_GBExamLisClass()
        {
            ArrayList sqlWhereList = new ArrayList();
            // Lists only the session hospital's classes with ExamLisFlag 0; the class name serves
            // as text and value, with a blank-valued 请选择 item first.
            sqlWhereList.Add("HospitalID='" + strHospitalID + "'");
            sqlWhereList.Add("ExamLisFlag = 0");
            DataTable dt = Exam_base.Get_GBExamLisClass(sqlWhereList);
            ddl_ExamClass.DataSource = dt;
            ddl_ExamClass.DataTextField = "ExamClass";
            ddl_ExamClass.DataValueField = "ExamClass";
            ddl_ExamClass.DataBind();
            ddl_ExamClass.Items.Insert(0, new ListItem("请选择", ""));
        }

        [AjaxMethod()]
        public DataTable Get_GBExam_SubClass(string strExamClass, string strHospitalID)
        {
            // Null arguments become empty strings and single quotes are doubled before they enter
            // the filter; the DataTable is returned to client script unchanged.
            ArrayList sqlWhereList = new ArrayList();
            sqlWhereList.Add("HospitalID='" + (strHospitalID ?? "").Replace("'", "''") + "'");
            sqlWhereList.Add("ExamClass='" + (strExamClass ?? "").Replace("'", "''") + "'");
            DataTable dt = Exam_base.Get_GBExam_SubClass(sqlWhereList);
            return dt;
        }
    }
}
