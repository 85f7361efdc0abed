namespace Web.Exam
{
    public partial class Exam_ThirdParty_AddFee
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField h_EntrFlag;
        protected global::System.Web.UI.WebControls.HiddenField h_EntrUnitFlag;
        protected global::System.Web.UI.WebControls.HiddenField h_AdmissionID;
        protected global::System.Web.UI.WebControls.HiddenField h_VisitNo;
        protected global::System.Web.UI.WebControls.HiddenField h_RecipeNo;
        protected global::System.Web.UI.WebControls.HiddenField h_OrderNo;
        protected global::System.Web.UI.WebControls.HiddenField h_OrderSubNo;
        protected global::System.Web.UI.WebControls.HiddenField h_Operator;
        protected global::System.Web.UI.WebControls.HiddenField h_HosptialID;
        protected global::System.Web.UI.WebControls.HiddenField h_Dept;
        protected global::System.Web.UI.WebControls.HiddenField h_WorkerID;
        protected global::System.Web.UI.WebControls.HiddenField h_ReqDept;
        protected global::System.Web.UI.WebControls.HiddenField h_ClinicDept;
        protected global::System.Web.UI.WebControls.HiddenField h_ReqDoctor;
        protected global::System.Web.UI.WebControls.HiddenField h_PerformDept;
        protected global::System.Web.UI.WebControls.TextBox txtPatientID;
        protected global::System.Web.UI.WebControls.TextBox txtVisitNo;
        protected global::System.Web.UI.WebControls.TextBox txtExamNo;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txt_Sex;
        protected global::System.Web.UI.WebControls.TextBox txtBirthday;
        protected global::System.Web.UI.WebControls.TextBox txt_FeeType;
        protected global::System.Web.UI.WebControls.TextBox txtBedNo;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamClass;
        protected global::System.Web.UI.WebControls.TextBox txt_ExamSubClass;
        protected global::System.Web.UI.WebControls.TextBox txtPerformDept;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDept;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDoctor;
        protected global::System.Web.UI.WebControls.TextBox txt_ReqDate;
        protected global::System.Web.UI.WebControls.TextBox txt_PatientSource;
        protected global::System.Web.UI.WebControls.TextBox txtAllCost;
        protected global::System.Web.UI.WebControls.TextBox txtAllFee;
        protected global::System.Web.UI.WebControls.DropDownList drop_PriceClass;
        protected global::System.Web.UI.WebControls.TextBox txt_PriceName;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName;
        protected global::System.Web.UI.WebControls.HiddenField h_Price;
        protected global::System.Web.UI.WebControls.DropDownList drop_PerformDept;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Web.UserCtrl.TitleTool TitleTool1;
    }
}
