namespace ServiceDesk.Admin
{
    public partial class UserLists
    {
        protected global::System.Web.UI.UpdatePanel pn1;
        protected global::System.Web.UI.WebControls.TextBox txt_id;
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.TextBox txt_tel;
        protected global::System.Web.UI.WebControls.TextBox txt_email;
        protected global::System.Web.UI.WebControls.DropDownList ddl_dept;
        protected global::System.Web.UI.WebControls.LinkButton lb_search;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Button btn_del;
        protected global::System.Web.UI.WebControls.Label lbl_total;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
