// Stand-in for the YYControls SmartGridView: a GridView whose data rows post back a RowCommand named "DoubleClick"
// (CommandArgument = the row's index) when the row is double-clicked, unless the page gave the row its own ondblclick.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace YYControls
{
    public class SmartGridView : GridView
    {
        protected override void Render(HtmlTextWriter writer)
        {
            foreach (GridViewRow row in Rows)
                if (row.RowType == DataControlRowType.DataRow && row.Attributes["ondblclick"] == null)
                    row.Attributes["ondblclick"] = Page.ClientScript.GetPostBackEventReference(this, "DoubleClick$" + row.RowIndex, true);
            base.Render(writer);
        }

        protected override void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument != null && eventArgument.StartsWith("DoubleClick$"))
            {
                string index = eventArgument.Substring("DoubleClick$".Length);
                OnRowCommand(new GridViewCommandEventArgs(this, new CommandEventArgs("DoubleClick", index)));
                return;
            }
            base.RaisePostBackEvent(eventArgument);
        }
    }
}
