namespace exam.exam
{
    public partial class Examed
    {
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
