namespace helpdesk.helpdesk
{
    public partial class Pages
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_title;
        protected global::System.Web.UI.WebControls.TextBox truename;
        protected global::System.Web.UI.WebControls.TextBox dept;
        protected global::System.Web.UI.WebControls.TextBox username;
        protected global::System.Web.UI.WebControls.TextBox mobile;
        protected global::System.Web.UI.WebControls.Panel content;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
