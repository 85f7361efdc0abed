namespace exam.exam
{
    public partial class ViewPaper
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_papername;
        protected global::System.Web.UI.WebControls.Label lbl_myscore;
        protected global::System.Web.UI.WebControls.Label lbl_totalscore;
        protected global::System.Web.UI.WebControls.Label lbl_adddate;
    }
}
