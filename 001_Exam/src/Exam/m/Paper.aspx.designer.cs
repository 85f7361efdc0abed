namespace exam.m
{
    public partial class Paper
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_newid;
    }
}
