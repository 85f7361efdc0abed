namespace exam.exam
{
    public partial class view_score
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_title;
        protected global::System.Web.UI.WebControls.Label lbl_expiredate;
        protected global::System.Web.UI.WebControls.Panel pnl_intro;
        protected global::System.Web.UI.WebControls.Label lbl_intro;
        protected global::System.Web.UI.WebControls.Label truename;
        protected global::System.Web.UI.WebControls.Label dept;
        protected global::System.Web.UI.WebControls.Label staffcode;
        protected global::System.Web.UI.WebControls.Panel content;
    }
}
