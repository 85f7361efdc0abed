using System.Data;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

/// <summary>
/// Excel files through NPOI: .xlsx as XSSF, .xls as HSSF.
/// </summary>
public class ExcelHelper
{
    /// <summary>Writes the table (a header row of column names, then the rows) to the file at the path
    /// (relative to the current page, or virtual).</summary>
    public static void TableToExcel(DataTable dt, string path)
    {
        IWorkbook book = path.ToLower().EndsWith(".xls") ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
        ISheet sheet = book.CreateSheet(string.IsNullOrEmpty(dt.TableName) ? "Sheet1" : dt.TableName);
        IRow head = sheet.CreateRow(0);
        for (int c = 0; c < dt.Columns.Count; c++) head.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
        for (int r = 0; r < dt.Rows.Count; r++)
        {
            IRow row = sheet.CreateRow(r + 1);
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                object v = dt.Rows[r][c];
                ICell cell = row.CreateCell(c);
                if (v is int || v is long || v is short || v is decimal || v is double || v is float) cell.SetCellValue(System.Convert.ToDouble(v));
                else cell.SetCellValue(v.ToString());
            }
        }
        using (FileStream fs = File.Create(HttpContext.Current.Server.MapPath(path)))
            book.Write(fs);
    }
}
