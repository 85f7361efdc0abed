namespace math.math
{
    public partial class MyCourse
    {
        protected global::System.Web.UI.WebControls.TextBox txt_catname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.Button btn_save;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
