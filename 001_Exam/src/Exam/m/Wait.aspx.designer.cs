namespace exam.m
{
    public partial class Wait
    {
        protected global::System.Web.UI.WebControls.Repeater rpt;

        protected global::System.Web.UI.WebControls.SqlDataSource sds;
    }
}
