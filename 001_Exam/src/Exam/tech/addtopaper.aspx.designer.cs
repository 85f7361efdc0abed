namespace exam.tech
{
    public partial class addtopaper
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.GridView gv_list;
    }
}
