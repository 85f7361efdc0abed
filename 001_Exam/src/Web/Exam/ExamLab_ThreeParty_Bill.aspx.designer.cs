namespace Web.Exam
{
    public partial class ExamLab_ThreeParty_Bill
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
