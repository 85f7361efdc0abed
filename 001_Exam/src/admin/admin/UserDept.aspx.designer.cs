namespace Admin.Admin
{
    public partial class UserDept
    {
        protected global::System.Web.UI.UpdatePanel pnl1;

        protected global::System.Web.UI.WebControls.TextBox txt_catname;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox txt_orderid;

        protected global::System.Web.UI.WebControls.Button btn_save;

        protected global::System.Web.UI.UpdatePanel pnl2;

        protected global::System.Web.UI.WebControls.Button btn_del;

        protected global::System.Web.UI.WebControls.LinkButton lb_update_order;

        protected global::System.Web.UI.WebControls.ListView lv_lists;

        protected global::System.Web.UI.WebControls.SqlDataSource sds;
    }
}
