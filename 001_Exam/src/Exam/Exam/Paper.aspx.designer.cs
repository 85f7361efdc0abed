namespace exam.Exam
{
    public partial class Paper
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.HiddenField hf_newid;

        protected global::System.Web.UI.WebControls.Label lbl_username;

        protected global::System.Web.UI.WebControls.Label lbl_displayname;

        protected global::System.Web.UI.WebControls.Label lbl_dept;

        protected global::System.Web.UI.WebControls.Label lbl_office;

        protected global::System.Web.UI.WebControls.PlaceHolder ph_preview;
    }
}
