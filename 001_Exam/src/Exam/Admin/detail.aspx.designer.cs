namespace exam.Admin
{
    public partial class detail
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph_pc;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_mobile;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_content;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_opts;
        protected global::System.Web.UI.WebControls.Literal opta;
        protected global::System.Web.UI.WebControls.Literal optb;
        protected global::System.Web.UI.WebControls.Literal optc;
        protected global::System.Web.UI.WebControls.Literal optd;
        protected global::System.Web.UI.WebControls.Literal opte;
        protected global::System.Web.UI.WebControls.Literal optf;
        protected global::System.Web.UI.WebControls.Label lbl_answer;
        protected global::System.Web.UI.WebControls.Label lbl_analyse;
    }
}
