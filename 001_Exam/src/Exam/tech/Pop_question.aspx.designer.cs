namespace exam.tech
{
    public partial class Pop_question
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_qtype;
        protected global::System.Web.UI.WebControls.DropDownList ddl_source;
        protected global::System.Web.UI.WebControls.TextBox txt_dept;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button txt_search;
        protected global::System.Web.UI.WebControls.GridView gv;
        protected global::System.Web.UI.WebControls.SqlDataSource sds;
    }
}
