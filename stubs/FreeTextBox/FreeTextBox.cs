// Stand-in for the FreeTextBox HTML editor control: a plain text area that the editor page's script reads.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
    public enum AutoConfigure { Default, Advanced }

    public class FreeTextBox : WebControl
    {
        public FreeTextBox() : base(HtmlTextWriterTag.Textarea) { }

        /// <summary>Which toolbars the editor shows; this stand-in shows none.</summary>
        public AutoConfigure AutoConfigure
        {
            get { object o = ViewState["AutoConfigure"]; return o == null ? AutoConfigure.Default : (AutoConfigure)o; }
            set { ViewState["AutoConfigure"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, "15");
            writer.AddAttribute(HtmlTextWriterAttribute.Cols, "80");
            base.AddAttributesToRender(writer);
        }
    }
}
