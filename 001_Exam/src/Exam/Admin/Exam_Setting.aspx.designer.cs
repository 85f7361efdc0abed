namespace exam.Admin
{
    public partial class Exam_Setting
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_mul;
        protected global::System.Web.UI.WebControls.TextBox txt_source;
        protected global::System.Web.UI.WebControls.Button btn_save;
    }
}
