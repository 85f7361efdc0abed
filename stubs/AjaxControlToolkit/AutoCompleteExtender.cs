// Stand-in for the AjaxControlToolkit AutoCompleteExtender: renders a script that, as the user types into the target
// text box, posts {prefixText, count[, contextKey]} as JSON to ServicePath/ServiceMethod (a script web service answering
// {"d": [...]}) and offers the answers in a list under the box.
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
        public string ServicePath { get; set; }
        public string ServiceMethod { get; set; }
        public string ContextKey { get; set; }
        public bool UseContextKey { get; set; }
        public int MinimumPrefixLength { get; set; } = 1;
        public int CompletionSetCount { get; set; } = 10;
        public int CompletionInterval { get; set; } = 500;
        public bool EnableCaching { get; set; }
        public bool FirstRowSelected { get; set; }
        public string CompletionListCssClass { get; set; }
        public string OnClientItemSelected { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            var target = NamingContainer.FindControl(TargetControlID);
            if (target == null || string.IsNullOrEmpty(ServiceMethod)) return;
            string list = ClientID + "_list", url = ResolveUrl(ServicePath ?? "") + "/" + ServiceMethod;
            writer.Write("<datalist id=\"" + list + "\"></datalist><script type=\"text/javascript\">(function () {\n"
                + "var box = document.getElementById('" + target.ClientID + "'); if (!box) return; box.setAttribute('list', '" + list + "');\n"
                + "box.addEventListener('input', function () { if (box.value.length < " + MinimumPrefixLength + ") return;\n"
                + "var x = new XMLHttpRequest(); x.open('POST', '" + HttpUtility.JavaScriptStringEncode(url) + "', true); x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');\n"
                + "x.onreadystatechange = function () { if (x.readyState != 4 || x.status != 200) return; var d = JSON.parse(x.responseText).d || [], l = document.getElementById('" + list + "'); l.innerHTML = '';\n"
                + "d.forEach(function (s) { var o = document.createElement('option'); o.value = s; l.appendChild(o); }); };\n"
                + "var a = { prefixText: box.value, count: " + CompletionSetCount + " };" + (UseContextKey ? " a.contextKey = '" + HttpUtility.JavaScriptStringEncode(ContextKey ?? "") + "';" : "")
                + " x.send(JSON.stringify(a)); }); })();</script>");
        }
    }
}
