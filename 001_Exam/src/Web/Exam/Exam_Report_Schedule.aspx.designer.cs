namespace Web.Exam
{
    public partial class Exam_Report_Schedule
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::YYControls.SmartGridView gvInfo;

        protected global::System.Web.UI.WebControls.HiddenField hid_Condition;

        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;

        protected global::System.Web.UI.WebControls.HiddenField hid_WorkerID;

        protected global::System.Web.UI.WebControls.HiddenField hid_Mode;
    }
}
