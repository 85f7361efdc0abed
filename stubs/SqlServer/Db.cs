// Stand-in for SQL Server: one SQLite file per database; runs translated statements and types results as SQL Server would.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

class Param { public object V; public bool Str; }
class TCol { public string Name, Kind; public byte Prec = 18, Scale; public bool Ident; }
class Res { public TCol[] Cols; public List<object[]> Rows; public long Count = -1; public byte Cmd, Env; public int ErrNo; public string Err; }
class DbError : Exception { public int No; public DbError(int no, string m) : base(m) { No = no; } }

class Db : IDisposable
{
    static readonly object gate = new();
    static readonly Dictionary<string, Dictionary<string, List<Col>>> cats = new();
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string Version = "Microsoft SQL Server 2012 - 11.0.2100.60 (stand-in on SQLite)";
    readonly SqliteConnection cn; readonly string path; readonly int spid;
    public readonly string Name;
    public int TranCount; public bool NoCount; object identity; long rowcount;

    Db(string file, string name, int spid)
    {
        path = file; Name = name; this.spid = spid;
        cn = new SqliteConnection($"Data Source={file};Pooling=False;Default Timeout=30");
        cn.Open();
        cn.CreateFunction("tsql_conv", (string t, object v, object s) => Conv(t, v, s), true);
        // DATALENGTH counts every string as 2 bytes per character and every integer as 4 or 8
        // bytes by its value; SQL Server goes by the declared type, so varchar gives 1 byte per
        // character and bigint always 8.
        cn.CreateFunction("tsql_datalength", (object v) => v switch { string s => s.Length * 2L, byte[] b => b.Length, long l => l is >= int.MinValue and <= int.MaxValue ? 4L : 8L, double => 8L, _ => (object)null }, true);
        cn.CreateFunction("tsql_dateadd", (string p, object n, object d) => ParseDate(d as string) is DateTime x ? Fmt(Add(p, Convert.ToDouble(n, Inv), x)) : null, true);
        cn.CreateFunction("tsql_datediff", (string p, object a, object b) => ParseDate(a as string) is DateTime x && ParseDate(b as string) is DateTime y ? Diff(p, x, y) : (object)null, true);
    }

    // Opens the database of a login, creating it from <schemas>/<Catalog>.sql on first use.
    public static Db Open(string catalog, int spid)
    {
        lock (gate)
        {
            string Find(string dir, string ext) => Directory.Exists(dir) ? Directory.GetFiles(dir, "*" + ext).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(catalog, StringComparison.OrdinalIgnoreCase)) : null;
            var file = Find(Program.Data, ".db") ?? Path.Combine(Program.Data, catalog + ".db");
            if (!File.Exists(file))
            {
                var schema = Find(Program.Schemas, ".sql");
                if (schema == null && !catalog.Equals("master", StringComparison.OrdinalIgnoreCase))
                    throw new DbError(4060, $"Cannot open database \"{catalog}\" requested by the login. The login failed.");
                var tmp = file + ".new"; File.Delete(tmp); cats.Remove(tmp);
                using (var d = new Db(tmp, catalog, spid))
                {
                    d.Raw("begin");
                    if (schema != null)
                        foreach (var batch in Regex.Split(File.ReadAllText(schema), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                            foreach (var r in d.Run(batch, null))
                                if (r.Err != null) throw new DbError(4060, $"{Path.GetFileName(schema)}: {r.Err}");
                    d.Raw("commit");
                }
                File.Move(tmp, file);
                using var w = new Db(file, catalog, spid); w.Raw("pragma journal_mode=WAL");
            }
            return new Db(file, catalog, spid);
        }
    }

    void Raw(string sql) { using var c = cn.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }

    volatile bool cancel;
    public void Cancel() { cancel = true; SQLitePCL.raw.sqlite3_interrupt(cn.Handle); }
    public void Cancelled(bool v) => cancel = v;

    public void Reset(bool tran) { if (tran && TranCount > 0) { Raw("rollback"); TranCount = 0; } NoCount = false; identity = null; }

    public void Dispose() { try { if (TranCount > 0) Raw("rollback"); } catch (SqliteException) { } cn.Dispose(); }

    Dictionary<string, List<Col>> Catalog()
    {
        lock (gate) if (cats.TryGetValue(path, out var c)) return c;
        var r = new Dictionary<string, List<Col>>(StringComparer.OrdinalIgnoreCase);
        using (var cmd = cn.CreateCommand())
        {
            cmd.CommandText = "select name from sqlite_master where type='table' and name not like 'sqlite_%'";
            using var rd = cmd.ExecuteReader();
            while (rd.Read()) r[rd.GetString(0)] = new List<Col>();
        }
        foreach (var (t, cols) in r)
        {
            using var cmd = cn.CreateCommand(); cmd.CommandText = $"pragma table_info(\"{t.Replace("\"", "\"\"")}\")";
            using var rd = cmd.ExecuteReader();
            // Any INTEGER column in the primary key counts as an identity column here, while SQL
            // Server treats only columns declared with IDENTITY so.
            while (rd.Read())
                cols.Add(new Col { Name = rd.GetString(1), Decl = rd.GetString(2), Ident = rd.GetInt64(5) > 0 && rd.GetString(2).Equals("INTEGER", StringComparison.OrdinalIgnoreCase) });
        }
        lock (gate) cats[path] = r;
        return r;
    }

    // Runs a T-SQL batch; stops at the first error (its Res carries the message). Local variables live in prms;
    // IF runs or skips the next statement or BEGIN ... END block, and the one after ELSE the other way.
    public List<Res> Run(string sql, Dictionary<string, Param> prms)
    {
        var res = new List<Res>(); prms ??= new();
        for (int idx = 0; ;)
        {
            var stmts = Sql.Translate(sql, idx, Catalog(), n => prms.TryGetValue(n, out var p) && p.Str);
            for (int k = 0; k < stmts.Count; k++)
            {
                var s = stmts[k]; if (cancel) return res;
                if (s.Kind is "block" or "end") continue;
                if (s.Kind == "else") { k = Skip(stmts, k + 1) - 1; continue; }
                var r = Exec(s, prms);
                if (r.Err == null && s.Kind == "if")
                {
                    if (Convert.ToInt64(r.Rows[0][0]) != 0) continue;
                    k = Skip(stmts, k + 1); if (k >= stmts.Count || stmts[k].Kind != "else") k--; continue;
                }
                if (r.Err == null && s.Vars != null)
                {
                    if (r.Rows.Count > 0)
                        for (int i = 0; i < s.Vars.Count; i++)
                        {
                            object v = r.Rows.Count > 0 ? r.Rows[^1][i] : null;
                            prms[s.Vars[i]] = new Param { V = v, Str = s.TextVars.Contains(s.Vars[i]) || v is string || prms.TryGetValue(s.Vars[i], out var old) && old.Str };
                        }
                    r = new Res();
                }
                res.Add(r); if (r.Err != null) return res;
            }
            idx += stmts.Count;
            if (stmts.Count == 0 || !stmts[^1].Ddl) return res;
        }
    }

    // The index after the statement or BEGIN ... END block (or IF with its branches) that starts at k.
    static int Skip(List<Stmt> st, int k)
    {
        if (k >= st.Count) return k;
        if (st[k].Kind == "if") { k = Skip(st, k + 1); return k < st.Count && st[k].Kind == "else" ? Skip(st, k + 1) : k; }
        if (st[k].Kind != "block") return k + 1;
        for (int d = 0; k < st.Count; k++) if (st[k].Kind == "block") d++; else if (st[k].Kind == "end" && --d == 0) return k + 1;
        return k;
    }

    public Res Exec(Stmt s, Dictionary<string, Param> prms)
    {
        switch (s.Kind)
        {
            case "error": return new Res { ErrNo = s.Error.StartsWith("Could not") ? 2812 : 102, Err = s.Error };
            case "noop": return new Res();
            case "nocount+": case "nocount-": NoCount = s.Kind == "nocount+"; return new Res();
            case "begin": if (TranCount++ > 0) return new Res(); Raw("begin immediate"); return new Res { Env = 8 };
            case "commit":
                if (TranCount == 0) return new Res { ErrNo = 3902, Err = "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION." };
                if (--TranCount > 0) return new Res(); Raw("commit"); return new Res { Env = 9 };
            case "rollback":
                if (TranCount == 0) return new Res { ErrNo = 3903, Err = "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION." };
                TranCount = 0; Raw("rollback"); return new Res { Env = 10 };
        }
        using var cmd = cn.CreateCommand(); cmd.CommandText = s.Sql;
        foreach (var p in s.Params)
        {
            object v;
            if (p.StartsWith("@__")) v = p switch { "@__identity" => identity, "@__rowcount" => rowcount, "@__trancount" => TranCount, "@__spid" => spid, _ => Version };
            else if (prms == null || !prms.TryGetValue(p, out var pv)) return new Res { ErrNo = 137, Err = $"Must declare the scalar variable \"{p}\"." };
            else v = Bind(pv.V, s.DateParams.Contains(p));
            cmd.Parameters.AddWithValue(p, v ?? DBNull.Value);
        }
        try
        {
            var r = new Res { Cmd = s.Cmd };
            using (var rd = cmd.ExecuteReader())
            {
                if (rd.FieldCount > 0)
                {
                    System.Data.DataTable schema = null;
                    try { schema = rd.GetSchemaTable(); } catch (Exception) { }
                    r.Rows = new List<object[]>();
                    while (rd.Read()) { var a = new object[rd.FieldCount]; rd.GetValues(a); for (int i = 0; i < a.Length; i++) if (a[i] is DBNull) a[i] = null; r.Rows.Add(a); }
                    r.Cols = Shape(rd, s, schema, r.Rows); r.Count = r.Rows.Count;
                }
                else if (s.Cmd is 0xC3 or 0xC4 or 0xC5) r.Count = rd.RecordsAffected;
            }
            rowcount = Math.Max(r.Count, 0);
            if (s.Cmd == 0xC3 && r.Count > 0 && Catalog().TryGetValue(s.Table ?? "", out var tc) && tc.Any(c => c.Ident))
            { using var c = cn.CreateCommand(); c.CommandText = "select last_insert_rowid()"; identity = c.ExecuteScalar(); }
            if (s.Ddl) lock (gate) cats.Remove(path);
            return r;
        }
        catch (SqliteException e)
        {
            var m = Regex.Match(e.Message, @"'(.*)'\.?$", RegexOptions.Singleline) is { Success: true } x ? x.Groups[1].Value : e.Message;
            string After(string p) => m[(m.IndexOf(p) + p.Length)..].Trim();
            if (m.StartsWith("no such table")) return new Res { ErrNo = 208, Err = $"Invalid object name '{After(":")}'." };
            if (m.StartsWith("no such column")) return new Res { ErrNo = 207, Err = $"Invalid column name '{After(":").Split('.')[^1]}'." };
            if (m.Contains("already exists")) return new Res { ErrNo = 2714, Err = $"There is already an object named '{Regex.Match(m, @"table (\S+)").Groups[1].Value.Trim('"', '[', ']')}' in the database." };
            // Every SQLite uniqueness failure, a primary key's included, becomes error 2627 worded
            // as a UNIQUE KEY violation with no constraint or table name; SQL Server names the
            // constraint and says PRIMARY KEY for a key.
            if (m.StartsWith("UNIQUE constraint")) return new Res { ErrNo = 2627, Err = $"Violation of UNIQUE KEY constraint. Cannot insert duplicate key ({After(":")})." };
            if (m.StartsWith("NOT NULL constraint")) { var tc = After(":").Split('.'); return new Res { ErrNo = 515, Err = $"Cannot insert the value NULL into column '{tc[^1]}', table '{tc[0]}'; column does not allow nulls." }; }
            // Any other SQLite failure gets number 102, 245 or 50000 with SQLite's own text, not
            // SQL Server's number and wording.
            return new Res { ErrNo = m.Contains("syntax error") ? 102 : m.StartsWith("Conversion") ? 245 : 50000, Err = m };
        }
    }

    static object Bind(object v, bool date) => v switch
    {
        string s when date && ParseDate(s) is DateTime d => Fmt(d),
        DateTime d => Fmt(d),
        bool b => b ? 1L : 0L,
        decimal m => (double)m,
        Guid g => g.ToString(),
        _ => v
    };

    // SQL Server column types of a result: hints from the translator, declared types of table columns, else the values.
    TCol[] Shape(SqliteDataReader rd, Stmt s, System.Data.DataTable schema, List<object[]> rows)
    {
        int n = rd.FieldCount; var r = new TCol[n]; var cat = Catalog();
        for (int i = 0; i < n; i++)
        {
            var c = r[i] = new TCol { Name = rd.GetName(i) }; string decl = null;
            var h = s.Cols.FindIndex(x => (x.FromEnd ? n - 1 - x.Pos : x.Pos) == i);
            if (h >= 0) { decl = s.Cols[h].Type; if (s.Cols[h].NoName) c.Name = ""; }
            else if (schema != null && schema.Rows[i]["BaseTableName"] is string bt && schema.Rows[i]["BaseColumnName"] is string bc && cat.TryGetValue(bt, out var tc)
                     && tc.FirstOrDefault(x => x.Name.Equals(bc, StringComparison.OrdinalIgnoreCase)) is Col col)
            { decl = col.Decl; c.Ident = col.Ident; }
            c.Kind = Kind(decl ?? "");
            if (c.Kind == null)
            {
                foreach (var row in rows)
                    c.Kind = row[i] switch
                    {
                        null => c.Kind,
                        string => "nvarchar",
                        byte[] => c.Kind == "nvarchar" ? c.Kind : "varbinary",
                        double => c.Kind is "nvarchar" or "varbinary" ? c.Kind : "float",
                        long l => c.Kind is "nvarchar" or "varbinary" or "float" or "bigint" ? c.Kind : l is >= int.MinValue and <= int.MaxValue ? "int" : "bigint",
                        _ => c.Kind
                    };
                c.Kind ??= "int";
            }
            if (c.Kind == "decimal") { c.Prec = Prec(decl); c.Scale = (byte)Scale(decl); }
        }
        return r;
    }

    // ---- type names ----
    public static string Kind(string decl)
    {
        var d = decl.ToLowerInvariant();
        // Character, text, xml and uniqueidentifier types are all reported as nvarchar here, while
        // SQL Server keeps varchar, xml and uniqueidentifier apart.
        if (d.Contains("char") || d.Contains("text") || d.Contains("xml") || d.Contains("uniqueidentifier") || d.Contains("sysname")) return "nvarchar";
        if (d.StartsWith("bigint")) return "bigint";
        if (d.StartsWith("smallint")) return "smallint";
        if (d.StartsWith("tinyint")) return "tinyint";
        if (d.Contains("int")) return "int";
        if (d.StartsWith("bit")) return "bit";
        if (d.StartsWith("float") || d.StartsWith("double")) return "float";
        if (d.StartsWith("real")) return "real";
        if (d.StartsWith("decimal") || d.StartsWith("numeric") || d.Contains("money")) return "decimal";
        // Every type with "date" in its name, and plain time, becomes datetime here, while SQL
        // Server reports date, time, datetime2, smalldatetime and datetimeoffset each as its own
        // type.
        if (d.Contains("date") || d == "time") return "datetime";
        if (d.Contains("binary") || d.StartsWith("image") || d.StartsWith("blob")) return "varbinary";
        return null;
    }

    static int[] Args(string decl) { var m = Regex.Match(decl ?? "", @"\((\d+)(?:\s*,\s*(\d+))?\)"); return m.Success ? new[] { int.Parse(m.Groups[1].Value), m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0 } : null; }
    public static int Scale(string decl) => decl != null && decl.ToLowerInvariant().Contains("money") ? 4 : Args(decl)?[1] ?? 0;
    static byte Prec(string decl) => (byte)Math.Clamp(decl != null && decl.ToLowerInvariant().Contains("money") ? 19 : Args(decl)?[0] ?? 18, 1, 38);

    // ---- dates: stored as 'yyyy-MM-dd HH:mm:ss.fff' ----
    static readonly string[] Formats = {
        "yyyy-MM-dd HH:mm:ss.fff", "yyyy-M-d H:mm:ss.FFFFFFF", "yyyy-M-d H:mm:ss", "yyyy-M-d H:mm", "yyyy-M-d", "yyyy-M-dTH:mm:ss.FFFFFFF",
        "yyyy/M/d H:mm:ss", "yyyy/M/d H:mm", "yyyy/M/d", "yyyy/M/d tt h:mm:ss", "yyyy.M.d H:mm:ss", "yyyy.M.d",
        "M/d/yyyy h:mm:ss tt", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm tt", "M/d/yyyy H:mm", "M/d/yyyy", "d.M.yyyy H:mm:ss", "d.M.yyyy" };

    public static DateTime? ParseDate(string s)
    {
        s = s?.Trim();
        if (string.IsNullOrEmpty(s) || !Regex.IsMatch(s, @"^\d{1,4}[-/.]\d{1,2}[-/.]\d{1,4}")) return null;
        if (DateTime.TryParseExact(s, Formats, Inv, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
        foreach (var c in new[] { CultureInfo.CurrentCulture, CultureInfo.GetCultureInfo("zh-CN"), CultureInfo.GetCultureInfo("en-US") })
            if (DateTime.TryParse(s, c, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
        return null;
    }

    /// <summary>
    /// Times keep whole milliseconds here, while SQL Server's datetime rounds them to steps of
    /// .000, .003 and .007 seconds.
    /// </summary>
    public static string Fmt(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    /// <summary>
    /// Any datepart not listed, unknown names included, adds days here, while SQL Server rejects a
    /// datepart it does not know.
    /// </summary>
    static DateTime Add(string p, double n, DateTime d) => p switch
    {
        "year" or "yy" or "yyyy" => d.AddYears((int)n), "quarter" or "qq" or "q" => d.AddMonths(3 * (int)n), "month" or "mm" or "m" => d.AddMonths((int)n),
        "week" or "wk" or "ww" => d.AddDays(7 * (int)n), "hour" or "hh" => d.AddHours((int)n), "minute" or "mi" or "n" => d.AddMinutes((int)n),
        "second" or "ss" or "s" => d.AddSeconds((int)n), "millisecond" or "ms" => d.AddMilliseconds((int)n), _ => d.AddDays((int)n)
    };

    /// <summary>
    /// week and quarter fall through to counting days here, while SQL Server's DATEDIFF counts the
    /// week and quarter boundaries crossed.
    /// </summary>
    static long Diff(string p, DateTime a, DateTime b) => p switch
    {
        "year" or "yy" or "yyyy" => b.Year - a.Year, "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
        "hour" or "hh" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)).TotalHours,
        "minute" or "mi" or "n" => (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)).TotalMinutes,
        "second" or "ss" or "s" => (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)).TotalSeconds,
        "millisecond" or "ms" => (long)(b - a).TotalMilliseconds, _ => (b.Date - a.Date).Days
    };
    static DateTime Trunc(DateTime d, long unit) => new(d.Ticks - d.Ticks % unit);

    static readonly Dictionary<int, string> Styles = new()
    {
        [1] = "MM/dd/yy", [101] = "MM/dd/yyyy", [2] = "yy.MM.dd", [102] = "yyyy.MM.dd", [3] = "dd/MM/yy", [103] = "dd/MM/yyyy", [4] = "dd.MM.yy", [104] = "dd.MM.yyyy",
        [5] = "dd-MM-yy", [105] = "dd-MM-yyyy", [8] = "HH:mm:ss", [108] = "HH:mm:ss", [10] = "MM-dd-yy", [110] = "MM-dd-yyyy", [11] = "yy/MM/dd", [111] = "yyyy/MM/dd",
        [12] = "yyMMdd", [112] = "yyyyMMdd", [14] = "HH:mm:ss:fff", [114] = "HH:mm:ss:fff", [20] = "yyyy-MM-dd HH:mm:ss", [120] = "yyyy-MM-dd HH:mm:ss",
        [21] = "yyyy-MM-dd HH:mm:ss.fff", [121] = "yyyy-MM-dd HH:mm:ss.fff", [23] = "yyyy-MM-dd", [126] = "yyyy-MM-ddTHH:mm:ss.fff"
    };

    // CAST / CONVERT
    static object Conv(string type, object v, object style)
    {
        if (v is null or DBNull) return null;
        string Fail() => throw new InvalidOperationException($"Conversion failed when converting the value '{v}' to data type {type}.");
        switch (Kind(type))
        {
            case "int": case "bigint": case "smallint": case "tinyint":
                // No range check is made for int, smallint or tinyint here, so CAST(300 AS
                // tinyint) gives 300, where SQL Server raises an arithmetic overflow.
                return v switch { long l => l, double d => (long)Math.Truncate(d), string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var l) => l, _ => Fail() };
            case "bit":
                return v switch { long l => l != 0 ? 1L : 0L, double d => d != 0 ? 1L : 0L, string s when s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) => 1L,
                    string s when s.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) => 0L, string s when double.TryParse(s, NumberStyles.Float, Inv, out var d) => d != 0 ? 1L : 0L, _ => Fail() };
            case "float": case "real": case "decimal":
                double x = v switch { long l => l, double d => d, string s when double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d) => d, _ => double.Parse(Fail()) };
                return Kind(type) == "decimal" ? Math.Round(x, Scale(type), MidpointRounding.AwayFromZero) : x;
            case "datetime":
                return v switch { string s when ParseDate(s) is DateTime d => Fmt(Kind(type) == "datetime" && type.StartsWith("date") && !type.Contains("time") ? d.Date : d),
                    long l => Fmt(new DateTime(1900, 1, 1).AddDays(l)), double d => Fmt(new DateTime(1900, 1, 1).AddDays(d)), _ => Fail() };
            case "nvarchar":
                // A float becomes its plain invariant text here, so 1234567.0 gives "1234567",
                // where SQL Server's default style shows at most six digits, as 1.23457e+006;
                // bytes are decoded as UTF-8, where SQL Server reads them as UTF-16 for nvarchar.
                string r = v switch
                {
                    string s when Regex.IsMatch(s, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$") && ParseDate(s) is DateTime d =>
                        Styles.TryGetValue(Convert.ToInt32(style ?? 0L, Inv), out var f) ? d.ToString(f, Inv)
                            : d.ToString("MMM", Inv) + $" {d.Day,2} {d.Year} {(d.Hour % 12 == 0 ? 12 : d.Hour % 12),2}:{d.Minute:00}" + (d.Hour < 12 ? "AM" : "PM"),
                    string s => s, double d => d.ToString(Inv), byte[] b => System.Text.Encoding.UTF8.GetString(b), _ => Convert.ToString(v, Inv)
                };
                var len = Args(type); return len != null && r.Length > len[0] ? r[..len[0]] : r;
            case "varbinary": return v is string t ? System.Text.Encoding.Unicode.GetBytes(t) : v;
            default: return v;
        }
    }
}
