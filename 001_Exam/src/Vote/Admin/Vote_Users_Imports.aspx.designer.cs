namespace Vote.Admin
{
    public partial class Vote_Users_Imports
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.FileUpload fudExcel;
        protected global::System.Web.UI.WebControls.CheckBox cb_del;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
