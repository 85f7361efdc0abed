namespace Exam
{
    public partial class Exam_Lis_PerformDept_Select
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Lb_DeptName;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_DeptID;
        protected global::System.Web.UI.WebControls.Repeater Repeater_Worker;
    }
}
