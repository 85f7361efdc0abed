/*
 * Page for building exam templates. On the first load it shows the session's department as the
 * performing department and binds the exam class and device lists. Client script calls the AjaxPro
 * methods to look up active prices, load the subclasses of a chosen class, and save the template.
 * SaveData takes department, doctor and hospital from the session rather than from the caller.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using YYControls;
using System.Collections;
using System.Data;
using AjaxControlToolkit;
using AjaxPro;
using BLL;
using DAL;
namespace Web.Exam
{
    public partial class Exam_Templet : System.Web.UI.Page
    {
        private string sesHID = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Templet));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            // Refreshed on every request. The two Bind methods put it into SQL directly, without
            // SqlValue.
            sesHID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = sesHID;
            if (!IsPostBack)
            {
            	hidDeptID.Value = Session["DeptID"].ToString();
            	txtPerformDept.Text = Session["DeptName"].ToString();
                //绑定检查大类
                Bind_GBExamLisClass();

                //绑定检查设备
                Bind_GBExamLisInstrument();

            }
        }

        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        
        //绑定检查大类
        protected void Bind_GBExamLisClass()
        {
            ArrayList strLstWhere = new ArrayList();
            strLstWhere.Add("HospitalID='" + sesHID + "'");
            strLstWhere.Add("ExamLisFlag = '0'");
            DataTable dtExamClass = BLL.Exam.Exam_base.Get_GBExamLisClass(strLstWhere);
            // If no classes come back, the list keeps only what the markup declares and gets no
            // "请选择" item.
            if (dtExamClass!=null&&dtExamClass.Rows.Count>0)
            {
                ddlExamClass.DataSource = dtExamClass;
                ddlExamClass.DataTextField = "ExamClass";
                // Text and value are both the class name, so the selected value sent to
                // Bind_GBExam_SubClass is the name itself.
                ddlExamClass.DataValueField = "ExamClass";
                ddlExamClass.DataBind();
                ddlExamClass.Items.Insert(0, new ListItem("请选择", ""));
            }
            
        }

        [AjaxMethod]
        public DataTable Get_PriceInfo(string ClinicCode, string strHospitalID)
        {
            ArrayList strLstWhere = new ArrayList();
            // Keeps prices that have started and either have a StopDate later than now, treating a
            // null StopDate as 2088-8-8, or have a StopDate before 2000-1-1. AND binds tighter
            // than OR, so the expression is (started AND not stopped) OR (started AND StopDate
            // before 2000-1-1).
            strLstWhere.Add("((GETDATE() >= a.StartDate) AND (GETDATE() < ISNULL(a.StopDate, '2088-8-8')) OR (GETDATE() >= a.StartDate) AND (a.StopDate < '2000-1-1'))");
            strLstWhere.Add("b.ClinicClass='D'");
            strLstWhere.Add("b.ClinicCode='" + SqlValue(ClinicCode) + "'");
            // The hospital comes from the caller's argument here, whereas Bind_GBExam_SubClass
            // reads it from Session.
            strLstWhere.Add("a.HospitalID='" + SqlValue(strHospitalID) + "'");
            DataTable dt = BLL.Exam.Exam_base.GetPriceInfo(strLstWhere);
            return dt;
        }

        /// <summary>
        /// Read access to Session is requested because this method reads HospitalID from Session.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public DataTable Bind_GBExam_SubClass(string ExamClass)
        {
            ArrayList strLstWhere = new ArrayList();
            strLstWhere.Add("ExamClass='" + SqlValue(ExamClass) + "'");
            strLstWhere.Add("HospitalID='" + Session["HospitalID"].ToString() + "'");
            DataTable dtExam_SubClass = BLL.Exam.Exam_base.Get_GBExam_SubClass(strLstWhere);
            return dtExam_SubClass;
        }
        //绑定检查设备
        protected void Bind_GBExamLisInstrument()
        {
            ArrayList strLstWhere = new ArrayList();
            strLstWhere.Add("HospitalID='" + sesHID + "'");
            strLstWhere.Add("ExamLisFlag = 0");
            // Devices use InstrumentName as both text and value, and get the same empty-valued
            // placeholder as the class list.
            DataTable dtExam_SubClass = BLL.Exam.Exam_base.Get_GBExamLisInstrument(strLstWhere);
            
            if (dtExam_SubClass != null && dtExam_SubClass.Rows.Count > 0)
            {
                ddlExamDevice.DataSource = dtExam_SubClass;
                ddlExamDevice.DataTextField = "InstrumentName";
                ddlExamDevice.DataValueField = "InstrumentName";
                ddlExamDevice.DataBind();
                ddlExamDevice.Items.Insert(0, new ListItem("请选择", ""));
            }
        }

        /// <summary>
        /// Passes the flag, name, class and the three template strings unchanged to
        /// ExamTemplet_Add, adding department, doctor and hospital from the session. It returns
        /// that call's result.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public Boolean SaveData(string Flag, string TempletName, string ExamClass,
            string Templet_Apply, string Templet_Item, string Templet_Bill_Item)
        {
            string DeptID = Session["DeptID"].ToString();
            string DoctorID = Session["WorkerID"].ToString();
            string HospitalID = Session["HospitalID"].ToString();
            if (BLL.Exam.Exam_base.ExamTemplet_Add(Flag, TempletName, ExamClass, HospitalID, 
                Templet_Apply, Templet_Item, Templet_Bill_Item, DeptID, DoctorID))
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
