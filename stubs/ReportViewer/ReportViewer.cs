// Plain stand-in for the ReportViewer web control (local reports): the report definition is not rendered; the viewer
// shows the rows of each data source handed to it as an HTML table under the data source's name.
using System.Collections.ObjectModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportDataSource
    {
        public ReportDataSource(string name, object value) { Name = name; Value = value; }
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();
        public void Refresh() { }
    }

    public class ReportViewer : WebControl
    {
        public LocalReport LocalReport { get; } = new LocalReport();

        protected override void RenderContents(HtmlTextWriter w)
        {
            foreach (var ds in LocalReport.DataSources)
            {
                var dt = ds.Value as DataTable;
                if (dt == null) continue;
                w.Write("<table border=\"1\"><caption>" + HttpUtility.HtmlEncode(ds.Name) + "</caption><tr>");
                foreach (DataColumn c in dt.Columns) w.Write("<th>" + HttpUtility.HtmlEncode(c.ColumnName) + "</th>");
                w.Write("</tr>");
                foreach (DataRow r in dt.Rows)
                {
                    w.Write("<tr>");
                    foreach (DataColumn c in dt.Columns) w.Write("<td>" + HttpUtility.HtmlEncode(r[c].ToString()) + "</td>");
                    w.Write("</tr>");
                }
                w.Write("</table>");
            }
        }
    }
}
