namespace exam.tech
{
    public partial class Add_question
    {
        protected global::System.Web.UI.WebControls.Repeater rpt;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
