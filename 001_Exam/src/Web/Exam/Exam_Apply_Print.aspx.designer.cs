namespace Web.Exam
{
    public partial class Exam_Apply_Print
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmPrint;
        protected global::System.Web.UI.WebControls.HiddenField h_PrintPrivew;
    }
}
