namespace exam.Admin
{
    public partial class Py_Paper
    {
        protected global::System.Web.UI.WebControls.TextBox txt_title;
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.DropDownList ddl_py;
        protected global::System.Web.UI.WebControls.TextBox txt_from;
        protected global::System.Web.UI.WebControls.TextBox txt_to;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
