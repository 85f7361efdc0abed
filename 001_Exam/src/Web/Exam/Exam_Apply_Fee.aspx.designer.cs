namespace Web.Exam
{
    public partial class Exam_Apply_Fee
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtReqDept;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtReqDoctor;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtExamNo;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtExamItemNo;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox txtFeeItemNo;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.DropDownList ddlPriceClass;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox txtPriceName;
        protected global::AjaxControlToolkit.AutoCompleteExtender acName;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox txtSpecification;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox txtUnit;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox txtPrice;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.TextBox txtAmount;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.DropDownList ddlPerformDept;
        protected global::System.Web.UI.WebControls.Label Label16;
        protected global::System.Web.UI.WebControls.TextBox txtCost;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::System.Web.UI.WebControls.TextBox txtFee;
        protected global::System.Web.UI.WebControls.Label Label14;
        protected global::System.Web.UI.WebControls.TextBox txtBillDate;
        protected global::System.Web.UI.WebControls.Label Label15;
        protected global::System.Web.UI.WebControls.TextBox txtOperatorNo;
        protected global::System.Web.UI.WebControls.HiddenField hidPriceClass;
        protected global::System.Web.UI.WebControls.HiddenField hidPriceCode;
        protected global::System.Web.UI.WebControls.HiddenField hidPriceClassName;
        protected global::System.Web.UI.WebControls.HiddenField hidFeeNumerator;
        protected global::System.Web.UI.WebControls.HiddenField hidFeeDenominator;
        protected global::System.Web.UI.WebControls.HiddenField hidFeeFree;
        protected global::System.Web.UI.WebControls.HiddenField hidOutpInvoiceClass;
        protected global::System.Web.UI.WebControls.HiddenField hidPerformDeptID;
        protected global::System.Web.UI.WebControls.HiddenField hidPerformDeptAll;
        protected global::System.Web.UI.WebControls.HiddenField h_System_Money;
        protected global::System.Web.UI.WebControls.HiddenField hidOrderDeptID;
        protected global::System.Web.UI.WebControls.HiddenField hidOrderDeptName;
        protected global::System.Web.UI.WebControls.HiddenField hidDrugDept;
        protected global::System.Web.UI.WebControls.HiddenField hidClinicDept;
        protected global::System.Web.UI.WebControls.HiddenField hidInfo;
        protected global::System.Web.UI.WebControls.HiddenField hidFlag;
        protected global::System.Web.UI.WebControls.HiddenField hidExamItemNo;
        protected global::System.Web.UI.WebControls.HiddenField hidPerformDeptName;
        protected global::System.Web.UI.WebControls.HiddenField hidHospitalID;
    }
}
