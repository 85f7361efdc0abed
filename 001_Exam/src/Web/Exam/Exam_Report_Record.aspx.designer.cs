namespace Web.Exam
{
    public partial class Exam_Report_Record
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientID;
        protected global::System.Web.UI.WebControls.TextBox txt_VisitNo;
        protected global::AjaxControlToolkit.AutoCompleteExtender act_VisitNo;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamNo;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientName;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Sex;
        protected global::System.Web.UI.WebControls.TextBox txt_Birthday;
        protected global::System.Web.UI.WebControls.DropDownList ddl_FeeType;
        protected global::System.Web.UI.WebControls.TextBox txt_BedNo;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ExamClass;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ExamSubClass;
        protected global::System.Web.UI.WebControls.TextBox txt_PerformDept;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName_Dept;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDept;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName_ReqDept;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ReqDoctor;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ExamDevice;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamPriceCode;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamDate;
        protected global::System.Web.UI.WebControls.TextBox txt_ReportDate;
        protected global::System.Web.UI.WebControls.CheckBox cb_Masculine;
        protected global::System.Web.UI.WebControls.CheckBox cb_Charge;
        protected global::System.Web.UI.WebControls.TextBox txt_Cost;
        protected global::System.Web.UI.WebControls.TextBox txt_Fee;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Technician1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Technician2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Reporter1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Reporter2;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamParameter;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamImpression;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamDescription;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamAdvice;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamReport;
        protected global::System.Web.UI.WebControls.TextBox txt_Memo;
        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField hid_AdmissionID;
        protected global::System.Web.UI.WebControls.HiddenField hid_ExamPriceCode;
        protected global::System.Web.UI.WebControls.HiddenField hid_PerformDept;
        protected global::System.Web.UI.WebControls.HiddenField hid_ReqDeptID;
        protected global::System.Web.UI.WebControls.HiddenField hid_ApplyInfo;
        protected global::System.Web.UI.WebControls.HiddenField hid_PatDetail;
        protected global::System.Web.UI.WebControls.HiddenField hid_Flag;
        protected global::System.Web.UI.WebControls.HiddenField hid_PhoneticCode;
        protected global::System.Web.UI.WebControls.HiddenField hid_WangCode;
        protected global::System.Web.UI.WebControls.HiddenField hid_WorkerName;
        protected global::System.Web.UI.WebControls.HiddenField hid_WorkerID;
        protected global::System.Web.UI.WebControls.HiddenField hid_Temp;
        protected global::System.Web.UI.WebControls.HiddenField hid_Cost;
        protected global::System.Web.UI.WebControls.HiddenField hid_Fee;
        protected global::System.Web.UI.WebControls.HiddenField hidReCost;
        protected global::System.Web.UI.WebControls.HiddenField hidReFee;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDate;
    }
}
