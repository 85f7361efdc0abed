namespace exam.m
{
    public partial class examed_list
    {
        protected global::System.Web.UI.WebControls.ListView ListView1;

        protected global::System.Web.UI.WebControls.DataPager DataPager1;

        protected global::System.Web.UI.WebControls.SqlDataSource sds;
    }
}
