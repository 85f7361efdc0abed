namespace exam.my
{
    public partial class Doing
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.HiddenField hf_newid;

        protected global::System.Web.UI.WebControls.Label lbl_title;

        protected global::System.Web.UI.WebControls.TextBox truename;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox dept;

        protected global::System.Web.UI.WebControls.TextBox staffcode;

        protected global::System.Web.UI.WebControls.TextBox mobile;

        protected global::System.Web.UI.WebControls.Panel content;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
