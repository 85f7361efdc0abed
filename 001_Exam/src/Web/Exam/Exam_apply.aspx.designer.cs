namespace Web.Exam
{
    public partial class Exam_Report_ApplyInfoDialog
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlTable oTable;

        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;

        protected global::Web.UserCtrl.TitleTool TitleTool1;

        protected global::System.Web.UI.WebControls.DropDownList ddl_PatientSource;

        protected global::System.Web.UI.WebControls.TextBox txt_OrganizationName;

        protected global::System.Web.UI.WebControls.CheckBox cb_ExamPosition;

        protected global::System.Web.UI.WebControls.TextBox txt_SpecimenDate;

        protected global::System.Web.UI.WebControls.TextBox txt_ClinicSYMP;

        protected global::System.Web.UI.WebControls.TextBox txt_PHYSSIGN;

        protected global::System.Web.UI.WebControls.TextBox txt_RELEVANTLis;

        protected global::System.Web.UI.WebControls.TextBox txt_ClinicDiag;

        protected global::System.Web.UI.WebControls.TextBox txt_RELEVANTDiag;

        protected global::System.Web.UI.WebControls.TextBox txt_ReqMemo;

        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;

        protected global::System.Web.UI.WebControls.HiddenField hid_Flag;
    }
}
