namespace Web.Exam
{
    public partial class Exam_Interface_Dept
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.LinkButton btnBilingual;
        protected global::System.Web.UI.WebControls.LinkButton btnRefresh;
        protected global::System.Web.UI.WebControls.LinkButton btnSave;
        protected global::System.Web.UI.WebControls.TextBox txt_DeptCode;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName_Dept;
        protected global::System.Web.UI.WebControls.TextBox txt_DeptName;
        protected global::System.Web.UI.WebControls.TextBox txt_DeptIDPacs;
        protected global::System.Web.UI.WebControls.TextBox txt_DeptIDList;
        protected global::YYControls.SmartGridView gvInfo;
        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField hid_Flag;
        protected global::System.Web.UI.WebControls.HiddenField hid_Source;
        protected global::System.Web.UI.WebControls.HiddenField hid_DeptCode;
        protected global::System.Web.UI.WebControls.HiddenField hid_DeptName;
    }
}
