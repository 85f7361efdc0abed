namespace exam.Admin
{
    public partial class Exam_kpi
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_year;
        protected global::System.Web.UI.WebControls.ListView lv;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
