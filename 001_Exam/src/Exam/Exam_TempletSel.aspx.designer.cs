namespace Exam
{
    public partial class Exam_TempletSel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnSel;
        protected global::YYControls.SmartGridView gvInfo;
        protected global::System.Web.UI.WebControls.TextBox txtTempletName;
    }
}
