namespace Exam
{
    public partial class Exam_Lis_Class_PerFormDept_Index
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.TextBox txt_Lis_Exam_Class;
        protected global::System.Web.UI.WebControls.TextBox txt_SerialNo;
        protected global::System.Web.UI.WebControls.TextBox txt_Lis_Exam_Flag;
        protected global::System.Web.UI.WebControls.HiddenField Hid_Lis_Exam_Flag;
        protected global::System.Web.UI.WebControls.HiddenField Hid_Hospitalid;
        protected global::System.Web.UI.WebControls.TextBox txt_billFlag;
        protected global::System.Web.UI.WebControls.TextBox txt_DeptCode;
        protected global::System.Web.UI.WebControls.HiddenField Hid_DeptID;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName_Diag;
        protected global::System.Web.UI.WebControls.LinkButton link_Add;
        protected global::System.Web.UI.WebControls.LinkButton link_Del;
    }
}
