namespace Web.Exam
{
    public partial class Exam_Report_AffirmDialog
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected Web.UserCtrl.TitleTool TitleTool1;
        protected System.Web.UI.WebControls.TextBox txt_PatientID;
        protected System.Web.UI.WebControls.TextBox txt_VisitNo;
        protected System.Web.UI.WebControls.TextBox txt_ExamNo;
        protected System.Web.UI.WebControls.TextBox txt_PatientName;
        protected System.Web.UI.WebControls.DropDownList ddl_Sex;
        protected System.Web.UI.WebControls.TextBox txt_Birthday;
        protected System.Web.UI.WebControls.DropDownList ddl_FeeType;
        protected System.Web.UI.WebControls.TextBox txt_BedNo;
        protected System.Web.UI.WebControls.DropDownList ddl_ExamClass;
        protected System.Web.UI.WebControls.DropDownList ddl_ExamSubClass;
        protected System.Web.UI.WebControls.TextBox txt_PerformDept;
        protected System.Web.UI.WebControls.TextBox txt_ReqDept;
        protected System.Web.UI.WebControls.DropDownList ddl_ReqDoctor;
        protected System.Web.UI.WebControls.DropDownList ddl_ExamDevice;
        protected System.Web.UI.WebControls.TextBox txt_ExamDate;
        protected System.Web.UI.WebControls.TextBox txt_ReportDate;
        protected System.Web.UI.WebControls.CheckBox cb_Masculine;
        protected System.Web.UI.WebControls.CheckBox cb_Charge;
        protected System.Web.UI.WebControls.TextBox txt_Cost;
        protected System.Web.UI.WebControls.TextBox txt_Fee;
        protected System.Web.UI.WebControls.TextBox txt_Technician1;
        protected System.Web.UI.WebControls.TextBox txt_Technician2;
        protected System.Web.UI.WebControls.TextBox txt_Reporter1;
        protected System.Web.UI.WebControls.TextBox txt_Reporter2;
        protected System.Web.UI.WebControls.TextBox txt_ExamParameter;
        protected System.Web.UI.WebControls.TextBox txt_ReqDate;
        protected System.Web.UI.WebControls.TextBox txt_ExamImpression;
        protected System.Web.UI.WebControls.TextBox txt_ExamDescription;
        protected System.Web.UI.WebControls.TextBox txt_ExamAdvice;
        protected System.Web.UI.WebControls.TextBox txt_ExamReport;
        protected System.Web.UI.WebControls.TextBox txt_Memo;
        protected System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected System.Web.UI.WebControls.HiddenField hid_AdmissionID;
        protected System.Web.UI.WebControls.HiddenField hid_ExamPriceCode;
        protected System.Web.UI.WebControls.HiddenField hid_PerformDept;
        protected System.Web.UI.WebControls.HiddenField hid_ReqDeptID;
        protected System.Web.UI.WebControls.HiddenField hid_ApplyInfo;
        protected System.Web.UI.WebControls.HiddenField hid_PatDetail;
        protected System.Web.UI.WebControls.HiddenField hid_Flag;
        protected System.Web.UI.WebControls.HiddenField hid_PhoneticCode;
        protected System.Web.UI.WebControls.HiddenField hid_WangCode;
        protected System.Web.UI.WebControls.HiddenField hid_WorkerName;
        protected System.Web.UI.WebControls.HiddenField hid_WorkerID;
        protected System.Web.UI.WebControls.HiddenField hid_Temp;
        protected System.Web.UI.WebControls.HiddenField hid_Cost;
        protected System.Web.UI.WebControls.HiddenField hid_Fee;
    }
}
