namespace Web.Exam
{
    public partial class Exam_Interface_Worker
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.LinkButton btnBilingual;
        protected global::System.Web.UI.WebControls.LinkButton btnRefresh;
        protected global::System.Web.UI.WebControls.LinkButton btnSave;
        protected global::System.Web.UI.WebControls.TextBox txt_WorkerID;
        protected global::AjaxControlToolkit.AutoCompleteExtender act_Worker;
        protected global::System.Web.UI.WebControls.TextBox txt_WorkerName;
        protected global::System.Web.UI.WebControls.TextBox txt_NamePacs;
        protected global::System.Web.UI.WebControls.TextBox txt_NameLis;
        protected global::YYControls.SmartGridView gvInfo;
        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField hid_Flag;
        protected global::System.Web.UI.WebControls.HiddenField hid_Source;
        protected global::System.Web.UI.WebControls.HiddenField hid_WorkerID;
    }
}
