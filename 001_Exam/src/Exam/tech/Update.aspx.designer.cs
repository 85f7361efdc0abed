namespace exam.tech
{
    public partial class Update
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_mul;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_simple;
    }
}
