namespace Web.Exam
{
    public partial class Exam_Report_Templet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_ExamClass;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_ExamSubClass;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_ReportSection;
        protected global::System.Web.UI.WebControls.HiddenField Hidden_TempletName;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.DropDownList DDL_ExamClass;
        protected global::System.Web.UI.WebControls.DropDownList DDL_ExamSubClass;
        protected global::System.Web.UI.WebControls.DropDownList DDl_ReportSection;
        protected global::System.Web.UI.WebControls.TextBox Txt_TempletName;
        protected global::System.Web.UI.WebControls.TextBox Txt_TempletCode;
        protected global::System.Web.UI.WebControls.TextBox Txt_TempletDescription;
        protected global::System.Web.UI.WebControls.TextBox Txt_PhoneticCode;
        protected global::System.Web.UI.WebControls.TextBox Txt_WangCode;
    }
}
