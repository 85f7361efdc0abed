namespace exam.exam
{
    public partial class exam_users_add_std
    {
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.TextBox txt_dept;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
