namespace Exam
{
    public partial class Exam_Lis_Class_PerFormDept_Add
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::YYControls.SmartGridView Order_GridView;
        protected global::System.Web.UI.WebControls.HiddenField Hid_Hospitalid;
    }
}
