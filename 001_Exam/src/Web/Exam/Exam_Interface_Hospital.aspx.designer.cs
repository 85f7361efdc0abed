namespace Web.Exam
{
    public partial class Exam_Interface_Hospital
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Hospital;
        protected global::System.Web.UI.WebControls.TextBox txt_HospitalIDPacs;
        protected global::System.Web.UI.WebControls.TextBox txt_HospitalIDList;
        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField hid_Flag;
        protected global::System.Web.UI.WebControls.HiddenField hid_Source;
    }
}
