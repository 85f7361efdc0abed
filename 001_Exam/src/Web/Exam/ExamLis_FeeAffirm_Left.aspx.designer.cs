namespace Web.Exam
{
    public partial class ExamLis_FeeAffirm_Left
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::YYControls.SmartGridView sgv1;
        protected global::System.Web.UI.WebControls.HiddenField h_StartDate;
        protected global::System.Web.UI.WebControls.HiddenField h_EndDate;
    }
}
