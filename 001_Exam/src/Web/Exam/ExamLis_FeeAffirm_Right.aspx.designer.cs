namespace Web.Exam
{
    public partial class ExamLis_FeeAffirm_Right
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::YYControls.SmartGridView sgv1;
        protected global::System.Web.UI.WebControls.HiddenField h_PatientID;
        protected global::System.Web.UI.WebControls.HiddenField h_AdmissionID;
        protected global::System.Web.UI.WebControls.HiddenField h_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField h_Operator;
    }
}
