namespace exam.Admin
{
    public partial class Paper_Reporting
    {
        protected global::System.Web.UI.WebControls.Label lbl_papername;
        protected global::System.Web.UI.WebControls.Repeater rpt_top;
    }
}
