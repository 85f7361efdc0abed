// Stand-in for the Crystal Reports runtime: a report holds the rows handed to it, the viewer shows them as an
// HTML table and Export writes them to a file as tab-separated text (whatever format was asked for).
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public enum ExportDestinationType { NoDestination, DiskFile }

    public enum ExportFormatType { NoFormat, RichText, PortableDocFormat, WordForWindows, ExcelRecord }

    public class DiskFileDestinationOptions
    {
        public string DiskFileName;
    }

    public class ExportOptions
    {
        public ExportDestinationType ExportDestinationType;
        public ExportFormatType ExportFormatType;
        public object DestinationOptions;
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class Section
    {
    }

    public class ReportDefinition
    {
        /// <summary>The layout's sections; this stand-in has no layout file, so it holds none.</summary>
        public readonly List<Section> Sections = new List<Section>();
    }

    public class ReportClass
    {
        public virtual string ResourceName { get; set; }

        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        public ExportOptions ExportOptions { get; } = new ExportOptions();

        /// <summary>The rows the report shows.</summary>
        public DataTable DataSource { get; private set; }

        public void SetDataSource(DataTable table)
        {
            DataSource = table;
        }

        public void Export()
        {
            DiskFileDestinationOptions dest = ExportOptions.DestinationOptions as DiskFileDestinationOptions;
            if (ExportOptions.ExportDestinationType != ExportDestinationType.DiskFile || dest == null)
                throw new IOException("Export: only a disk file destination is supported");
            StringBuilder sb = new StringBuilder();
            if (DataSource != null)
            {
                foreach (DataColumn c in DataSource.Columns) sb.Append(c.ColumnName).Append(c.Ordinal < DataSource.Columns.Count - 1 ? "\t" : "\r\n");
                foreach (DataRow r in DataSource.Rows) sb.Append(string.Join("\t", r.ItemArray)).Append("\r\n");
            }
            File.WriteAllText(dest.DiskFileName, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>Ends the report's job: this stand-in lets go of its rows.</summary>
        public void Close()
        {
            DataSource = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace CrystalDecisions.ReportSource
{
    /// <summary>Writes a report's rows as an HTML table.</summary>
    public static class ReportRenderer
    {
        public static void Render(CrystalDecisions.CrystalReports.Engine.ReportClass report, HtmlTextWriter writer)
        {
            DataTable t = report == null ? null : report.DataSource;
            if (t == null) return;
            writer.Write("<table border=\"1\"><tr>");
            foreach (DataColumn c in t.Columns) writer.Write("<th>" + HttpUtility.HtmlEncode(c.ColumnName) + "</th>");
            writer.Write("</tr>");
            foreach (DataRow r in t.Rows)
            {
                writer.Write("<tr>");
                foreach (object v in r.ItemArray) writer.Write("<td>" + HttpUtility.HtmlEncode(v.ToString()) + "</td>");
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : WebControl
    {
        public object ReportSource { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            CrystalDecisions.ReportSource.ReportRenderer.Render(ReportSource as CrystalDecisions.CrystalReports.Engine.ReportClass, writer);
        }
    }
}
