namespace Web.Exam
{
    public partial class Exam_Interface_ExamItem
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected Web.UserCtrl.TitleTool TitleTool1;
        protected System.Web.UI.WebControls.LinkButton btnRefresh;
        protected System.Web.UI.WebControls.LinkButton btnSave;
        protected System.Web.UI.WebControls.TextBox txt_ClinicName;
        protected System.Web.UI.WebControls.HiddenField hid_ClinicCode;
        protected AjaxControlToolkit.AutoCompleteExtender ace_ClinicItem;
        protected YYControls.SmartGridView gvInfo;
        protected System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected System.Web.UI.WebControls.HiddenField hid_Flag;
        protected System.Web.UI.WebControls.HiddenField hid_ClinicClass;
        protected System.Web.UI.WebControls.HiddenField hid_ExamLisFlag;
        protected System.Web.UI.WebControls.TextBox txt_ItemIDLis;
        protected System.Web.UI.WebControls.TextBox txt_ItemNameLis;
    }
}
