namespace exam.Exam
{
    public partial class Ques_Lists
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_qtype;

        protected global::System.Web.UI.WebControls.DropDownList ddl_dept;

        protected global::System.Web.UI.WebControls.DropDownList ddl_source;

        protected global::System.Web.UI.WebControls.Label lbl_user_count;

        protected global::System.Web.UI.WebControls.Label lbl_cz_count;
    }
}
