namespace Web.Exam
{
    public partial class Exam_Interface_SpecimenPlace
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected Web.UserCtrl.TitleTool TitleTool1;
        protected System.Web.UI.WebControls.DropDownList ddl_PlaceName;
        protected System.Web.UI.WebControls.TextBox txt_PlaceNameLis;
        protected System.Web.UI.WebControls.HiddenField hid_HospitalID;
        protected System.Web.UI.WebControls.HiddenField hid_Flag;
        protected System.Web.UI.WebControls.HiddenField hid_OldPlaceNameLis;
    }
}
