namespace exam.Exam
{
    public partial class Auto_Score
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_score;
    }
}
