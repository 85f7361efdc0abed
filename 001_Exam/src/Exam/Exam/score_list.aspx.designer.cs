namespace exam.exam
{
    public partial class score_list
    {
        protected global::System.Web.UI.WebControls.Label txt_totalscore;
        protected global::System.Web.UI.WebControls.Button btn;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
