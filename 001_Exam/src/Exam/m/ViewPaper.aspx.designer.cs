namespace exam.m
{
    public partial class ViewPaper
    {
        protected global::System.Web.UI.WebControls.Label lbl_total;
    }
}
