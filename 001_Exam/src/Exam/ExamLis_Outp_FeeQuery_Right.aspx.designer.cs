namespace Exam
{
    public partial class ExamLis_Outp_FeeQuery_Right
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
