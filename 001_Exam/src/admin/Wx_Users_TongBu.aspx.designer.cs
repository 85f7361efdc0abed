namespace Admin
{
    public partial class Wx_Users_TongBu
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button btn_staff_tb;
    }
}
