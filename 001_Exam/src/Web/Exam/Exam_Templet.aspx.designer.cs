namespace Web.Exam
{
    public partial class Exam_Templet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.TextBox txtTempletName;
        protected global::System.Web.UI.WebControls.DropDownList ddlExamClass;
        protected global::System.Web.UI.WebControls.TextBox txtPerformDept;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName_Dept;
        protected global::System.Web.UI.WebControls.TextBox txtReqDept;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName_ReqDept;
        protected global::System.Web.UI.WebControls.DropDownList ddlExamDevice;
        protected global::System.Web.UI.WebControls.DropDownList ddlExamPosition;
        protected global::System.Web.UI.WebControls.TextBox txtReqMemo;
        protected global::System.Web.UI.WebControls.TextBox txtExamItemNo;
        protected global::System.Web.UI.WebControls.TextBox txtExamPriceCode;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName;
        protected global::System.Web.UI.WebControls.HiddenField hidExamPriceCode;
        protected global::System.Web.UI.WebControls.HiddenField hidDeptID;
        protected global::System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected global::System.Web.UI.WebControls.HiddenField hidReqDeptID;
        protected global::System.Web.UI.WebControls.HiddenField hidPhoneticCode;
        protected global::System.Web.UI.WebControls.HiddenField hidWangCode;
        protected global::System.Web.UI.WebControls.HiddenField hidTemplet_Apply;
        protected global::System.Web.UI.WebControls.HiddenField hidTemplet_Item;
        protected global::System.Web.UI.WebControls.HiddenField hidTemplet_Bill_Item;
        protected global::System.Web.UI.WebControls.HiddenField hidFlag;
        protected global::System.Web.UI.WebControls.HiddenField hidExamPartInfo;
    }
}
