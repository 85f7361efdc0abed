namespace Web.Exam
{
    public partial class Exam_Apply_Main_PatInHos
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected YYControls.SmartGridView gvInfo;
        protected System.Web.UI.WebControls.HiddenField hid_HospitalID;
    }
}
