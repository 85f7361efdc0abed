namespace Web.Exam
{
    public partial class ExamLis_FeeAffirm_Index
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
        protected global::System.Web.UI.WebControls.TextBox txt_BillDate_Start;
        protected global::System.Web.UI.WebControls.TextBox txt_BillDate_End;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell td_Wardlabel;
        protected global::System.Web.UI.WebControls.DropDownList ddl_OrderDept;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientID;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientName;
    }
}
