namespace Exam
{
    public partial class ExamLis_Outp_FeeQuery
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.LinkButton lb_Search;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientID;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientName;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell td_Wardlabel;
        protected global::System.Web.UI.WebControls.DropDownList ddl_OrderDept;
        protected global::System.Web.UI.WebControls.DropDownList drop_PriceClass;
        protected global::System.Web.UI.WebControls.TextBox txt_PriceName;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName;
        protected global::System.Web.UI.WebControls.HiddenField h_PriceCode;
        protected global::System.Web.UI.WebControls.HiddenField txt_Spec;
        protected global::System.Web.UI.WebControls.HiddenField txt_Unit;
        protected global::System.Web.UI.WebControls.TextBox txt_BillDate_Start;
        protected global::System.Web.UI.WebControls.TextBox txt_BillDate_End;
        protected global::YYControls.SmartGridView gridview1;
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.HiddenField hid_Url;
        protected global::System.Web.UI.WebControls.HiddenField hid_Sql;
    }
}
