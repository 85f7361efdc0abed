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
        string file = HttpContext.Current.Server.MapPath(path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (FileStream fs = File.Create(file))
            book.Write(fs);
    }

    /// <summary>The first sheet of the file at the path (relative to the current page, or virtual): its first row
    /// names the columns, the other rows are the rows, every value as text.</summary>
    public static DataTable ExcelToTable(string path)
    {
        IWorkbook book;
        using (FileStream fs = File.OpenRead(HttpContext.Current.Server.MapPath(path)))
            book = WorkbookFactory.Create(fs);
        ISheet sheet = book.GetSheetAt(0);
        DataTable dt = new DataTable(sheet.SheetName);
        IRow head = sheet.GetRow(sheet.FirstRowNum);
        if (head == null) return dt;
        DataFormatter format = new DataFormatter();
        for (int c = 0; c < head.LastCellNum; c++) dt.Columns.Add(format.FormatCellValue(head.GetCell(c)));
        for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
        {
            IRow row = sheet.GetRow(r);
            if (row == null) continue;
            DataRow dr = dt.NewRow();
            for (int c = 0; c < dt.Columns.Count; c++) dr[c] = format.FormatCellValue(row.GetCell(c));
            dt.Rows.Add(dr);
        }
        return dt;
    }
}
