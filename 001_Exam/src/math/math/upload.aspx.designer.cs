namespace math.math
{
    public partial class upload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
