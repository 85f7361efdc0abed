namespace Web.Exam
{
    public partial class Exam_Templet_List
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::YYControls.SmartGridView gvInfo_Temp;
        protected global::System.Web.UI.WebControls.HiddenField hidType;
    }
}
