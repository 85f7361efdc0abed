namespace Exam
{
    public partial class Exam_Templet_Bill
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::YYControls.SmartGridView gvInfo;
    }
}
