// Stand-in for SQL Server: TDS 7.4 endpoint (as Mono's System.Data.SqlClient speaks it, no TLS) over SQLite databases.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

static class Program
{
    public static string Data, Schemas;

    static void Main(string[] args)
    {
        int port = 1433;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i]) { case "--port": port = int.Parse(args[i + 1]); break; case "--data": Data = args[i + 1]; break; case "--schemas": Schemas = args[i + 1]; break; }
        Data = Path.GetFullPath(Data ?? Path.Combine(Path.GetTempPath(), "SqlServer-data"));
        Schemas = Path.GetFullPath(Schemas ?? FindSchemas());
        Directory.CreateDirectory(Data);
        var l = new TcpListener(IPAddress.Loopback, port); l.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        // Session ids start at 51 and grow by one per connection without reuse, unlike SQL Server,
        // which hands the ids of ended sessions out again.
        for (int spid = 51; ; spid++)
        {
            var c = l.AcceptTcpClient(); c.NoDelay = true;
            new Thread(new Session(c, spid).Run) { IsBackground = true }.Start();
        }
    }

    static string FindSchemas()
    {
        for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
        { var p = Path.Combine(d.FullName, "001_Exam", "src", "App_Data"); if (Directory.Exists(p)) return p; }
        return Path.Combine("001_Exam", "src", "App_Data");
    }
}

class Session
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General CI_AS
    readonly TcpClient tcp; readonly int spid; Stream ns; int size = 4096, nextSize; long tranId;
    readonly MemoryStream o = new(); readonly BinaryWriter w; Db db; string bulkTable;

    public Session(TcpClient t, int id) { tcp = t; spid = id; w = new BinaryWriter(o); }

    public void Run()
    {
        try
        {
            ns = tcp.GetStream();
            // A reader thread queues requests so that an attention (cancel) can interrupt a running statement.
            var q = new System.Collections.Concurrent.BlockingCollection<(int, int, byte[])>();
            new Thread(() =>
            {
                try { while (Read() is var m && m.Item3 != null) { if (m.Item1 == 6) db?.Cancel(); q.Add(m); } }
                catch (Exception) { }
                q.Add((0, 0, null));
            }) { IsBackground = true }.Start();
            while (q.Take() is (int type, int status, byte[] p) && p != null)
            {
                if ((status & 0x18) != 0) db?.Reset((status & 0x08) != 0);
                switch (type)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10: Login(p); break;
                    case 0x01: int h = BitConverter.ToInt32(p, 0); Batch(Encoding.Unicode.GetString(p, h, p.Length - h)); break;
                    case 0x07: Bulk(p); break;
                    case 0x03: Rpc(p); break;
                    case 0x0E: Tm(p); break;
                    case 0x06: db?.Cancelled(false); Done(0xFD, 0x20, 0, 0); break;
                    default: Error(50000, $"Unsupported request {type}."); Done(0xFD, 2, 0, 0); break;
                }
                Send();
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { db?.Dispose(); tcp.Close(); }
    }

    // ---- packets ----
    (int, int, byte[]) Read()
    {
        var m = new MemoryStream(); int type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            var h = ReadN(8, first); if (h == null) return (0, 0, null);
            if (first) { type = h[0]; status = h[1]; }
            m.Write(ReadN((h[2] << 8 | h[3]) - 8, false));
            if ((h[1] & 1) != 0) return (type, status, m.ToArray());
        }
    }

    byte[] ReadN(int n, bool eofOk)
    {
        var b = new byte[n];
        for (int o = 0; o < n;) { int r = ns.Read(b, o, n - o); if (r <= 0) { if (eofOk && o == 0) return null; throw new IOException("closed"); } o += r; }
        return b;
    }

    void Send()
    {
        var data = o.ToArray(); o.SetLength(0);
        byte seq = 1;
        for (int off = 0; off < data.Length; seq++)
        {
            int n = Math.Min(size - 8, data.Length - off); bool last = off + n == data.Length;
            ns.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, seq, 0 });
            ns.Write(data, off, n); off += n;
        }
        if (nextSize > 0) { size = nextSize; nextSize = 0; }
    }

    // ---- token writing ----
    void B(int x) => w.Write((byte)x);
    void U16(int x) => w.Write((ushort)x);
    void BVar(string s) { s ??= ""; if (s.Length > 255) s = s[..255]; B(s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void UsVar(string s) { U16(s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void Tok(int t, Action body) { B(t); long at = o.Position; U16(0); body(); long end = o.Position; o.Position = at; U16((int)(end - at - 2)); o.Position = end; }
    void Done(int tok, int status, int cmd, long count) { B(tok); U16(status); U16(cmd); w.Write(count); }
    void Error(int no, string msg, int cls = 16) => Tok(0xAA, () => { w.Write(no); B(1); B(cls); UsVar(msg); BVar("SQLSTANDIN"); BVar(""); w.Write(1); });
    void EnvS(int type, string nv, string ov) => Tok(0xE3, () => { B(type); BVar(nv); BVar(ov); });
    void EnvTran(int type) => Tok(0xE3, () => { B(type); if (type == 8) { B(8); w.Write(++tranId); B(0); } else { B(0); B(8); w.Write(tranId); } });

    void Prelogin()
    {
        // VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS
        w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 11, 0, 0x08, 0x34, 0, 0, 2, 0, 0 });
    }

    void Login(byte[] p)
    {
        int U(int at) => p[at] | p[at + 1] << 8;
        string F(int at) => Encoding.Unicode.GetString(p, U(at), U(at + 2) * 2);
        // An empty catalog in the login opens master, unlike SQL Server, which opens the login's
        // default database.
        var cat = F(68); if (cat == "") cat = "master";
        try { db = Db.Open(cat, spid); }
        catch (DbError e) { Error(e.No, e.Message, 14); Done(0xFD, 2, 0, 0); Console.Error.WriteLine(e.Message); return; }
        EnvS(1, db.Name, "master");
        Tok(0xE3, () => { B(7); B(5); w.Write(Collation); B(0); });
        // The language asked for in the login is ignored and the session always reports
        // us_english, unlike SQL Server, which sets the requested language or the login's default
        // one.
        EnvS(2, "us_english", "");
        Tok(0xAD, () => { B(1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVar("Microsoft SQL Server"); w.Write(new byte[] { 11, 0, 0x08, 0x34 }); });
        int req = BitConverter.ToInt32(p, 8); nextSize = req < 512 ? 4096 : Math.Min(req, 32767);
        EnvS(4, nextSize.ToString(), "4096");
        Done(0xFD, 0, 0, 0);
    }

    void Tm(byte[] p)
    {
        int pos = BitConverter.ToInt32(p, 0), req = p[pos] | p[pos + 1] << 8; pos += 2;
        var rs = new List<Res>();
        if (req == 5) rs.Add(db.Exec(new Stmt { Kind = "begin" }, null));
        if (req is 7 or 8)
        {
            pos += 1 + p[pos] * 2; // transaction name
            rs.Add(db.Exec(new Stmt { Kind = req == 7 ? "commit" : "rollback" }, null));
            if (pos < p.Length && (p[pos] & 1) != 0) rs.Add(db.Exec(new Stmt { Kind = "begin" }, null));
        }
        foreach (var r in rs) { if (r.Env != 0) EnvTran(r.Env); if (r.Err != null) Error(r.ErrNo, r.Err); }
        Done(0xFD, rs.Any(r => r.Err != null) ? 2 : 0, 0, 0);
    }

    void Rpc(byte[] p)
    {
        int pos = BitConverter.ToInt32(p, 0);
        int U(int at) => p[at] | p[at + 1] << 8;
        while (pos < p.Length)
        {
            int nl = U(pos); pos += 2; string name;
            if (nl == 0xFFFF) { int id = U(pos); pos += 2; name = id == 10 ? "sp_executesql" : "sp#" + id; }
            else { name = Encoding.Unicode.GetString(p, pos, nl * 2); pos += nl * 2; }
            pos += 2; // option flags
            var ps = new List<(string Name, Param P)>();
            while (pos < p.Length && p[pos] < 0x80)
            {
                int l = p[pos++]; var pn = Encoding.Unicode.GetString(p, pos, l * 2).ToLowerInvariant(); pos += l * 2 + 1;
                ps.Add((pn.StartsWith('@') || pn == "" ? pn : "@" + pn, Value(p, ref pos)));
            }
            if (pos < p.Length) pos++; // batch separator
            bool err = false;
            // Only sp_executesql (by name or by special id 10) and sp_reset_connection are carried
            // out. Every other procedure, including the other special ids that SQL Server runs
            // itself, gets error 2812.
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && ps.Count > 0)
            {
                var rs = db.Run(ps[0].P.V as string ?? "", ps.Skip(2).ToDictionary(x => x.Name, x => x.P));
                Results(rs, true); err = rs.Any(r => r.Err != null);
            }
            else if (name.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase)) db.Reset(true);
            else { Error(2812, $"Could not find stored procedure '{name}'."); err = true; }
            B(0x79); w.Write(err ? -6 : 0);
            Done(0xFE, (pos < p.Length ? 1 : 0) | (err ? 2 : 0), 0, 0);
        }
    }

    void Batch(string sql)
    {
        // SqlBulkCopy asks for the table's columns and their collations, then sends "insert bulk <table> (...)" and the rows (Bulk).
        var m = Regex.Match(sql, @"SET FMTONLY ON select \* from (\S+) SET FMTONLY OFF exec \S*sp_tablecollations", RegexOptions.IgnoreCase);
        if (m.Success)
        {
            var rs = db.Run($"select @@trancount; select * from {m.Groups[1].Value} where 1 = 0", null);
            if (rs.Count == 2 && rs[1].Cols is TCol[] cols)
                rs.Add(new Res { Cols = new[] { new TCol { Name = "colid", Kind = "int" }, new TCol { Name = "name", Kind = "nvarchar" },
                    new TCol { Name = "tds_collation", Kind = "varbinary" }, new TCol { Name = "collation_name", Kind = "nvarchar" } },
                    Rows = cols.Select((c, i) => new object[] { (long)i + 1, c.Name, Collation, "Latin1_General_CI_AS" }).ToList() });
            Results(rs, false); return;
        }
        m = Regex.Match(sql, @"^\s*insert\s+bulk\s+(\S+)", RegexOptions.IgnoreCase);
        if (m.Success) { bulkTable = m.Groups[1].Value; Done(0xFD, 0, 0, 0); return; }
        Results(db.Run(sql, null), false);
    }

    // A bulk load packet: COLMETADATA, ROW tokens, DONE. Each row goes into the table of the last "insert bulk" as an INSERT.
    void Bulk(byte[] p)
    {
        var infos = new List<byte[]>(); string sql = null; long n = 0; Res err = null;
        for (int pos = 0; pos < p.Length && err == null && p[pos] != 0xFD;)
        {
            if (p[pos++] == 0x81)
            {
                var names = new List<string>(); int count = p[pos] | p[pos + 1] << 8; pos += 2;
                for (int i = 0; i < count; i++)
                {
                    pos += 6; // user type, flags
                    int l = p[pos] switch { 0x6A or 0x6C => 4, 0xE7 or 0xEF or 0xA7 or 0xAF => 8, 0xA5 or 0xAD => 3, 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24 or 0x29 or 0x2A or 0x2B => 2, _ => 1 };
                    infos.Add(p.AsSpan(pos, l).ToArray()); pos += l;
                    names.Add(Encoding.Unicode.GetString(p, pos + 1, p[pos] * 2)); pos += 1 + p[pos] * 2;
                }
                sql = $"insert into {bulkTable} ({string.Join(", ", names.Select(x => "[" + x + "]"))}) values ({string.Join(", ", names.Select((x, i) => "@b" + i))})";
                continue;
            }
            var ps = new Dictionary<string, Param>();
            for (int i = 0; i < infos.Count; i++)
            {
                // The row holds the data alone: the column's TYPE_INFO is laid over the bytes just read, so Value reads both.
                int at = pos - infos[i].Length; infos[i].CopyTo(p, at);
                ps["@b" + i] = Value(p, ref at); pos = at;
            }
            err = db.Run(sql, ps).FirstOrDefault(r => r.Err != null); n++;
        }
        if (err != null) Error(err.ErrNo, err.Err);
        Done(0xFD, err != null ? 2 : 0x10, 0, err != null ? 0 : n);
    }

    // Reads one RPC parameter value (TYPE_INFO + data).
    static Param Value(byte[] p, ref int pos)
    {
        int t = p[pos++], l; var inv = CultureInfo.InvariantCulture;
        int Fixed(int type) => type switch { 0x30 or 0x32 => 1, 0x34 => 2, 0x38 or 0x3B or 0x3A or 0x7A => 4, _ => 8 };
        object Num(int type, int at, int len) => type switch
        {
            0x26 or 0x30 or 0x34 or 0x38 or 0x7F => len switch { 1 => (long)p[at], 2 => (long)BitConverter.ToInt16(p, at), 4 => (long)BitConverter.ToInt32(p, at), _ => BitConverter.ToInt64(p, at) },
            0x68 or 0x32 => p[at] != 0,
            0x6D or 0x3B or 0x3E => len == 4 ? (double)BitConverter.ToSingle(p, at) : BitConverter.ToDouble(p, at),
            0x6E or 0x3C or 0x7A => len == 4 ? BitConverter.ToInt32(p, at) / 10000m : ((long)BitConverter.ToInt32(p, at) << 32 | BitConverter.ToUInt32(p, at + 4)) / 10000m,
            0x6F or 0x3D or 0x3A => len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(p, at)).AddMinutes(BitConverter.ToUInt16(p, at + 2))
                : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(p, at)).AddTicks((long)Math.Round(BitConverter.ToUInt32(p, at + 4) * 10000000.0 / 300)),
            _ => new Guid(p.AsSpan(at, 16)).ToString()
        };
        byte[] Bytes(int at, int len) => p.AsSpan(at, len).ToArray();
        byte[] Plp(ref int q)
        {
            ulong total = BitConverter.ToUInt64(p, q); q += 8;
            if (total == ulong.MaxValue) return null;
            var m = new MemoryStream();
            for (int n; (n = BitConverter.ToInt32(p, q)) != 0; q += 4 + n) m.Write(p, q + 4, n);
            q += 4; return m.ToArray();
        }
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                pos++; l = p[pos++]; { var v = l == 0 ? null : Num(t, pos, l); pos += l; return new Param { V = v }; }
            case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x3B: case 0x3E: case 0x3A: case 0x3D: case 0x3C: case 0x7A:
                l = Fixed(t); { var v = Num(t, pos, l); pos += l; return new Param { V = v }; }
            case 0x6A: case 0x6C:
                {
                    int scale = p[pos + 2]; pos += 3; l = p[pos++]; if (l == 0) return new Param();
                    var b = new byte[16]; Array.Copy(p, pos + 1, b, 0, Math.Min(l - 1, 12));
                    var v = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), p[pos] == 0, (byte)scale);
                    pos += l; return new Param { V = v };
                }
            case 0x28: case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = t == 0x28 ? 0 : p[pos++]; l = p[pos++]; if (l == 0) return new Param();
                    int tl = t == 0x28 ? 0 : scale <= 2 ? 3 : scale <= 4 ? 4 : 5; long time = 0;
                    for (int i = tl - 1; i >= 0; i--) time = time << 8 | p[pos + i];
                    for (int i = 0; i < 7 - scale; i++) time *= 10;
                    var d = t == 0x29 ? new DateTime(1900, 1, 1) : new DateTime(1, 1, 1).AddDays(p[pos + tl] | p[pos + tl + 1] << 8 | p[pos + tl + 2] << 16);
                    pos += l; return new Param { V = d.AddTicks(time) };
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = p[pos] | p[pos + 1] << 8; pos += 2; bool text = t is 0xE7 or 0xEF or 0xA7 or 0xAF; if (text) pos += 5;
                    byte[] b;
                    if (max == 0xFFFF) b = Plp(ref pos);
                    else { l = p[pos] | p[pos + 1] << 8; pos += 2; b = l == 0xFFFF ? null : Bytes(pos, l); if (b != null) pos += l; }
                    if (!text) return new Param { V = b };
                    return new Param { Str = true, V = b == null ? null : t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b) };
                }
            case 0x63: case 0x23: case 0x22:
                {
                    pos += 4; if (t != 0x22) pos += 5;
                    l = BitConverter.ToInt32(p, pos); pos += 4; if (l < 0) return new Param { Str = t != 0x22 };
                    var b = Bytes(pos, l); pos += l;
                    return new Param { Str = t != 0x22, V = t == 0x63 ? Encoding.Unicode.GetString(b) : t == 0x23 ? Encoding.Latin1.GetString(b) : b };
                }
            case 0xF1:
                {
                    if (p[pos++] == 1) { pos += 1 + p[pos] * 2; pos += 1 + p[pos] * 2; pos += 2 + (p[pos] | p[pos + 1] << 8) * 2; }
                    var b = Plp(ref pos); return new Param { Str = true, V = b == null ? null : Encoding.Unicode.GetString(b) };
                }
            // Parameter types not listed here, such as table-valued parameters (0xF3), throw,
            // which SQL Server accepts. The exception is not one of the I/O kinds, so Run logs it
            // and closes the connection instead of answering with an error token.
            default: throw new InvalidDataException($"parameter type 0x{t:X2} is not supported");
        }
    }

    // ---- results ----
    void Results(List<Res> rs, bool inProc)
    {
        if (rs.Count == 0 && !inProc) Done(0xFD, 0, 0, 0);
        for (int k = 0; k < rs.Count; k++)
        {
            var r = rs[k];
            if (r.Env != 0) EnvTran(r.Env);
            if (r.Err != null) Error(r.ErrNo, r.Err);
            if (r.Cols != null)
            {
                B(0x81); U16(r.Cols.Length); // columns always nullable: the client reads NOT NULL ones as fixed-length types
                foreach (var c in r.Cols) { w.Write(0); U16(1 | (c.Ident ? 0x10 : 0)); TypeInfo(c); BVar(c.Name); }
                foreach (var row in r.Rows) { B(0xD1); for (int i = 0; i < row.Length; i++) Val(r.Cols[i], row[i]); }
            }
            int st = (inProc || k < rs.Count - 1 ? 1 : 0) | (r.Err != null ? 2 : 0) | (r.Count >= 0 && !db.NoCount ? 0x10 : 0);
            Done(inProc ? 0xFF : 0xFD, st, r.Cmd, Math.Max(r.Count, 0));
        }
    }

    void TypeInfo(TCol c)
    {
        switch (c.Kind)
        {
            case "int": B(0x26); B(4); break;
            case "bigint": B(0x26); B(8); break;
            case "smallint": B(0x26); B(2); break;
            case "tinyint": B(0x26); B(1); break;
            case "bit": B(0x68); B(1); break;
            case "float": B(0x6D); B(8); break;
            case "real": B(0x6D); B(4); break;
            case "decimal": B(0x6A); B(17); B(c.Prec); B(c.Scale); break;
            case "datetime": B(0x6F); B(8); break;
            case "varbinary": B(0xA5); U16(0xFFFF); break;
            // Every column kind not listed above is described and sent as nvarchar(max), and
            // varbinary always as varbinary(max), unlike SQL Server, which sends each column's own
            // type and length. The client therefore reads such values as strings.
            default: B(0xE7); U16(0xFFFF); w.Write(Collation); break;
        }
    }

    void Val(TCol c, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        double? D() => v switch { long l => l, double d => d, string s when double.TryParse(s, NumberStyles.Float, inv, out var d) => d, string s when s.Trim() == "" => 0, _ => null };
        switch (c.Kind)
        {
            case "int": case "bigint": case "smallint": case "tinyint":
                {
                    var d = D(); if (d == null) { B(0); return; }
                    long l = v is long x ? x : (long)Math.Truncate(d.Value);
                    int n = c.Kind switch { "int" => 4, "bigint" => 8, "smallint" => 2, _ => 1 };
                    B(n); w.Write(BitConverter.GetBytes(l), 0, n); return;
                }
            case "bit":
                {
                    bool? b = v switch { string s when bool.TryParse(s, out var x) => x, _ => D() is double d ? d != 0 : null };
                    if (b == null) { B(0); return; }
                    B(1); B(b.Value ? 1 : 0); return;
                }
            case "float": case "real":
                { var d = D(); if (d == null) { B(0); return; } if (c.Kind == "real") { B(4); w.Write((float)d.Value); } else { B(8); w.Write(d.Value); } return; }
            case "decimal":
                {
                    decimal? m = v switch { long l => l, double d => (decimal)d, string s when decimal.TryParse(s, NumberStyles.Float, inv, out var x) => x, _ => null };
                    if (m == null) { B(0); return; }
                    var a = Math.Abs(Math.Round(m.Value, c.Scale, MidpointRounding.AwayFromZero)); for (int i = 0; i < c.Scale; i++) a *= 10;
                    var bits = decimal.GetBits(decimal.Truncate(a));
                    B(17); B(m.Value >= 0 ? 1 : 0); w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0); return;
                }
            case "datetime":
                {
                    if (Db.ParseDate(v as string) is not DateTime t) { B(0); return; }
                    int days = (t.Date - new DateTime(1900, 1, 1)).Days; long ticks = (long)Math.Round(t.TimeOfDay.Ticks * 300.0 / 10000000);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    B(8); w.Write(days); w.Write((uint)ticks); return;
                }
            default:
                {
                    byte[] b = v switch { null => null, byte[] x => c.Kind == "varbinary" ? x : Encoding.Unicode.GetBytes(Encoding.UTF8.GetString(x)),
                        string s => c.Kind == "varbinary" ? Encoding.Unicode.GetBytes(s) : Encoding.Unicode.GetBytes(s),
                        double d => Encoding.Unicode.GetBytes(d.ToString(inv)), _ => Encoding.Unicode.GetBytes(Convert.ToString(v, inv)) };
                    if (b == null) { w.Write(ulong.MaxValue); return; }
                    w.Write((ulong)b.Length); if (b.Length > 0) { w.Write(b.Length); w.Write(b); } w.Write(0); return;
                }
        }
    }
}
