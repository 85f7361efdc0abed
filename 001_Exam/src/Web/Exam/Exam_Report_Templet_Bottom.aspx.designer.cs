namespace Web.Exam
{
    public partial class Exam_Report_Templet_Bottom
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_ExamClass;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_ExamSubClass;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_TempletName;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_PhoneticCode;
        protected global::System.Web.UI.WebControls.Button Btn_Search;
        protected global::YYControls.SmartGridView sgv1;
    }
}
