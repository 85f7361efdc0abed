// Stand-in for the AjaxControlToolkit AutoCompleteExtender: renders a script that, as the user types into the target
// text box, posts {prefixText, count} as JSON to ServicePath/ServiceMethod (a script web service answering {"d": [...]},
// entries made by CreateAutoCompleteItem) and offers the entries' texts in a list under the box; choosing one calls
// OnClientItemSelected (source, eventArgs) with the entry's get_text() and get_value().
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
        public string ServicePath { get; set; }
        public string ServiceMethod { get; set; }
        public string OnClientItemSelected { get; set; }

        /// <summary>An entry of the list: its text and the value handed to OnClientItemSelected, as {"First":text,"Second":value}.</summary>
        public static string CreateAutoCompleteItem(string text, string value)
        {
            return "{\"First\":" + HttpUtility.JavaScriptStringEncode(text, true) + ",\"Second\":" + HttpUtility.JavaScriptStringEncode(value, true) + "}";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var target = NamingContainer.FindControl(TargetControlID);
            if (target == null || string.IsNullOrEmpty(ServiceMethod)) return;
            string list = ClientID + "_list", url = ResolveUrl(ServicePath ?? "") + "/" + ServiceMethod;
            writer.Write("<datalist id=\"" + list + "\"></datalist><script type=\"text/javascript\">(function () {\n"
                + "var box = document.getElementById('" + target.ClientID + "'), items = [], selected = " + (OnClientItemSelected ?? "null") + "; if (!box) return; box.setAttribute('list', '" + list + "');\n"
                + "box.addEventListener('input', function () { if (box.value.length < 1) return;\n"
                + "var x = new XMLHttpRequest(); x.open('POST', '" + HttpUtility.JavaScriptStringEncode(url) + "', true); x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');\n"
                + "x.onreadystatechange = function () { if (x.readyState != 4 || x.status != 200) return; var l = document.getElementById('" + list + "'); l.innerHTML = '';\n"
                + "items = (JSON.parse(x.responseText).d || []).map(function (s) { return JSON.parse(s); });\n"
                + "items.forEach(function (p) { var o = document.createElement('option'); o.value = p.First; l.appendChild(o); }); };\n"
                + "x.send(JSON.stringify({ prefixText: box.value, count: 10 })); });\n"
                + "box.addEventListener('change', function () { items.forEach(function (p) { if (selected && p.First == box.value)\n"
                + "selected(box, { get_text: function () { return p.First; }, get_value: function () { return p.Second; } }); }); }); })();</script>");
        }
    }
}
