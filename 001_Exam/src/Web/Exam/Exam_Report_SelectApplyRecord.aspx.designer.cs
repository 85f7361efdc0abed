namespace Web.Exam
{
    public partial class Exam_Report_SelectApplyRecord
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.LinkButton btnRefresh;
        protected global::System.Web.UI.WebControls.TextBox txt_StartDate;
        protected global::System.Web.UI.WebControls.TextBox txt_EndDate;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDept;
        protected global::System.Web.UI.WebControls.HiddenField hid_ReqDept;
        protected global::AjaxControlToolkit.AutoCompleteExtender act_OrderDept;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDoctor;
        protected global::System.Web.UI.WebControls.HiddenField hid_ReqDoctor;
        protected global::AjaxControlToolkit.AutoCompleteExtender act_Doctor;
        protected global::System.Web.UI.WebControls.TextBox txt_PerformDept;
        protected global::System.Web.UI.WebControls.HiddenField hid_PerformDept;
        protected global::AjaxControlToolkit.AutoCompleteExtender act_PerformDept;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientID;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientName;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ExamClass;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ExamSubClass;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ResultStatus;
        protected global::YYControls.SmartGridView gvInfo;
        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField hid_DeptID;
        protected global::System.Web.UI.WebControls.HiddenField hid_DeptName;
    }
}
