namespace Admin
{
    public partial class Wx_Dept_Tongbu
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button btn_dept_tb;
    }
}
