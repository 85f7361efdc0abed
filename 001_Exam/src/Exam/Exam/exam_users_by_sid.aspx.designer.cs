namespace exam.exam
{
    public partial class exam_users_by_sid
    {
        protected global::System.Web.UI.WebControls.Label lbl_count;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.ListView lv_member;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
