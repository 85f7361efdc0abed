using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Web.UserCtrl
{
    /// <summary>The title bar of a hospital screen: the titles added, each a link where a URL is given, joined by " &gt; ".</summary>
    public class TitleTool : UserControl
    {
        readonly List<KeyValuePair<string, string>> titles = new List<KeyValuePair<string, string>>();

        public void Add(string title, string url) { titles.Add(new KeyValuePair<string, string>(title, url)); }

        public void Clear() { titles.Clear(); }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"TitleTool\">");
            for (int i = 0; i < titles.Count; i++)
            {
                if (i > 0) writer.Write(" &gt; ");
                string text = HttpUtility.HtmlEncode(titles[i].Key);
                writer.Write(string.IsNullOrEmpty(titles[i].Value) ? "<b>" + text + "</b>" : "<a href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(titles[i].Value)) + "\">" + text + "</a>");
            }
            writer.Write("</div>");
        }
    }
}
