// Stand-in for SQL Server: translates T-SQL batches into SQLite statements (tokenizer + rewriting).
using System.Text;

enum K { Word, Name, Str, Num, Var, Sys, Op }

class Tok
{
    public K K; public string T; public string[] Parts; public bool Quoted, Date;
    public bool Is(string s) => K == K.Word && T.Equals(s, StringComparison.OrdinalIgnoreCase) || K == K.Op && T == s;
    public override string ToString() => T;
}

class Col { public string Name, Decl; public bool Ident; }

// One translated statement: SQLite text or a session command, plus what the engine needs to answer.
class Stmt
{
    public string Kind = "sql", Sql, Error, Table; // Kind: sql, begin, commit, rollback, nocount+, nocount-, noop, error, if, block, end, else
    public List<string> Vars; public HashSet<string> TextVars = new(); // local variables the statement's one row is assigned to (DECLARE, SET, SELECT @v=)
    public byte Cmd; public bool Ddl;
    public List<string> Params = new();
    public HashSet<string> DateParams = new();
    public List<(int Pos, bool FromEnd, string Type, bool NoName)> Cols = new();
}

class Sql
{
    static readonly HashSet<string> Kw = new(StringComparer.OrdinalIgnoreCase) {
        "add","all","alter","and","any","as","asc","backup","begin","between","by","case","check","clustered","collate","commit","constraint",
        "create","cross","declare","default","delete","desc","distinct","drop","else","end","escape","except","exec","execute","exists",
        "foreign","from","full","go","group","having","identity","if","in","index","inner","insert","intersect","into","is","join","key",
        "left","like","nonclustered","not","null","of","on","or","order","outer","over","percent","primary","print","proc","procedure",
        "references","return","right","rollback","save","select","set","some","table","then","ties","top","tran","transaction","truncate",
        "union","unique","update","use","values","view","when","where","with","work" };
    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase) {
        "select","insert","update","delete","create","drop","alter","truncate","set","declare","begin","commit","rollback","save","use","print","backup","exec","execute","if" };
    static readonly string[] Cmp = { "=", "<>", "!=", "<", ">", "<=", ">=", "!<", "!>" };

    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
            if (c == '\'' || (c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'')
            {
                if (c != '\'') i++;
                var b = new StringBuilder(); i++;
                while (i < n) { if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { b.Append('\''); i += 2; continue; } i++; break; } b.Append(s[i++]); }
                r.Add(new Tok { K = K.Str, T = b.ToString() }); continue;
            }
            if (c == '[' || c == '"')
            {
                char q = c == '[' ? ']' : '"'; var b = new StringBuilder(); i++;
                while (i < n) { if (s[i] == q) { if (i + 1 < n && s[i + 1] == q) { b.Append(q); i += 2; continue; } i++; break; } b.Append(s[i++]); }
                r.Add(new Tok { K = K.Name, T = b.ToString(), Quoted = true }); continue;
            }
            if (char.IsDigit(c) || c == '.' && i + 1 < n && char.IsDigit(s[i + 1]))
            {
                int st = i; while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+')) { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                r.Add(new Tok { K = K.Num, T = s[st..i] }); continue;
            }
            if (char.IsLetter(c) || c == '_' || c == '#' || c == '@' || c > 127)
            {
                int st = i; i++;
                if (c == '@' && i < n && s[i] == '@') i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] > 127 && !char.IsWhiteSpace(s[i]) && !char.IsPunctuation(s[i]))) i++;
                var w = s[st..i];
                r.Add(w.StartsWith("@@") ? new Tok { K = K.Sys, T = w.ToLowerInvariant() } : c == '@' ? new Tok { K = K.Var, T = w.ToLowerInvariant() }
                    : new Tok { K = Kw.Contains(w) ? K.Word : K.Name, T = w });
                continue;
            }
            string op = i + 1 < n ? s.Substring(i, 2) : null;
            if (op is "<>" or "!=" or "<=" or ">=" or "!<" or "!>" or "||") { r.Add(new Tok { K = K.Op, T = op }); i += 2; continue; }
            r.Add(new Tok { K = K.Op, T = c.ToString() }); i++;
        }
        // merge dotted names: a.b.c, [dbo].[T], T.key
        var m = new List<Tok>();
        foreach (var t in r)
        {
            int c = m.Count;
            if (c >= 2 && m[c - 1].Is(".") && m[c - 2].K == K.Name && (t.K == K.Name || t.K == K.Word))
            { var p = m[c - 2]; m.RemoveAt(c - 1); p.Parts = p.Parts.Append(t.T).ToArray(); p.T += "." + t.T; continue; }
            if (t.K == K.Name) t.Parts = new[] { t.T };
            m.Add(t);
        }
        return m;
    }

    // Splits a batch into statements at ';' and at statement keywords (T-SQL needs no separators).
    public static List<List<Tok>> Split(List<Tok> ts)
    {
        var all = new List<List<Tok>>(); var cur = new List<Tok>(); int depth = 0, cases = 0;
        foreach (var t in ts)
        {
            if (t.Is("(")) depth++; else if (t.Is(")")) depth--;
            if (t.Is("case")) cases++;
            else if (t.Is("end") && cases > 0) cases--;
            else if (depth == 0 && cases == 0 && (t.Is("end") || t.Is("else"))) { if (cur.Count > 0) all.Add(cur); all.Add(new() { t }); cur = new(); continue; }
            if (depth == 0 && t.Is(";")) { if (cur.Count > 0) all.Add(cur); cur = new(); continue; }
            if (depth == 0 && t.K == K.Word && cur.Count > 0 && Starts.Contains(t.T) && !Continues(cur, t)) { all.Add(cur); cur = new(); }
            if (depth == 0 && t.Is("go")) continue;
            cur.Add(t);
        }
        if (cur.Count > 0) all.Add(cur);
        return all;
    }

    static bool Continues(List<Tok> cur, Tok t)
    {
        var prev = cur[^1]; var first = cur[0];
        if (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || prev.Is("as") || prev.Is("on")) return true;
        if (t.Is("select") && first.Is("insert")) return !cur.Any(x => x.Is("values") || x.Is("select"));
        return t.Is("set") && first.Is("update") && !cur.Any(x => x.Is("set"));
    }

    // ---- per statement ----
    readonly List<Tok> ts; readonly Dictionary<string, List<Col>> cat; readonly Func<string, bool> strParam; readonly Stmt st = new();
    readonly List<string> refTables;

    Sql(List<Tok> t, Dictionary<string, List<Col>> c, Func<string, bool> sp)
    {
        ts = t; cat = c; strParam = sp;
        refTables = ts.Where(x => x.K == K.Name && c.ContainsKey(x.Parts[^1])).Select(x => x.Parts[^1]).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    }

    // Translates the statements from index skip up to and including the first schema change (the caller runs those
    // and then translates the rest, so later statements see the new tables).
    public static List<Stmt> Translate(string batch, int skip, Dictionary<string, List<Col>> cat, Func<string, bool> strParam)
    {
        var parts = Split(Lex(batch)); var r = new List<Stmt>();
        for (int i = skip; i < parts.Count; i++)
        {
            var x = new Sql(parts[i], cat, strParam);
            // Any exception while translating is reported as incorrect syntax near the statement's
            // first token, unlike SQL Server, which names the token where parsing actually failed.
            try { x.Build(); } catch (Exception) { x.st.Kind = "error"; x.st.Error = "Incorrect syntax near '" + parts[i][0].T + "'."; }
            r.Add(x.st);
            if (x.st.Ddl) break;
        }
        return r;
    }

    void Build()
    {
        var f = ts[0]; var w = f.T.ToLowerInvariant(); int n = ts.Count;
        Tok At(int i) => i < n ? ts[i] : new Tok { K = K.Op, T = "" };
        if (f.K != K.Word) { st.Kind = "error"; st.Error = $"Incorrect syntax near '{f.T}'."; return; }
        switch (w)
        {
            case "select":
                if (At(1).K == K.Var && At(2).Is("=")) { Assign(); return; }
                st.Cmd = 0xC1; AliasEq(); SelectCols(); Mark(); st.Sql = Tr(0, n); return;
            case "declare": Declare(); return;
            case "if": Mark(); st.Kind = "if"; st.Sql = "select case when " + Tr(1, n) + " then 1 else 0 end"; return;
            case "end": case "else": st.Kind = w; return;
            case "insert": st.Cmd = 0xC3; Mark(); st.Sql = Insert(); return;
            case "update": st.Cmd = 0xC5; Mark(); st.Sql = Tr(0, n); return;
            case "delete":
                st.Cmd = 0xC4; Mark();
                st.Sql = At(1).Is("from") ? Tr(0, n) : "delete from " + Tr(1, n); return;
            // TRUNCATE becomes a plain DELETE here, so an identity column keeps counting from its
            // last value, unlike SQL Server, where TRUNCATE TABLE resets the identity to its seed.
            case "truncate": st.Cmd = 0xC4; st.Sql = "delete from " + Tr(2, n); return;
            case "create":
                st.Ddl = true;
                if (At(1).Is("table")) st.Sql = CreateTable(); else st.Sql = Tr(0, n);
                return;
            case "drop": st.Ddl = true; st.Sql = Tr(0, n); return;
            case "alter":
                st.Ddl = true;
                if (At(1).Is("table") && At(3).Is("add") && !At(4).Is("constraint"))
                    st.Sql = "alter table " + Ident(ts[2]) + " add column " + ColDef(4, n, out _, out _);
                else st.Sql = Tr(0, n);
                return;
            case "set":
                if (At(1).K == K.Var && At(2).Is("=")) { st.Vars = new() { At(1).T }; st.Sql = "select " + Tr(3, n); return; }
                // SET options other than NOCOUNT are accepted and ignored here, unlike SQL Server,
                // which applies options such as XACT_ABORT or ANSI_NULLS to the session.
                st.Kind = At(1).T.Equals("nocount", StringComparison.OrdinalIgnoreCase) ? (At(2).Is("on") ? "nocount+" : "nocount-") : "noop"; return;
            case "begin": st.Kind = At(1).Is("tran") || At(1).Is("transaction") ? "begin" : At(1).K == K.Op && At(1).T == "" ? "block" : "noop"; return;
            case "commit": st.Kind = "commit"; return;
            case "rollback": st.Kind = "rollback"; return;
            // SAVE, USE and PRINT do nothing here, unlike SQL Server, where SAVE TRANSACTION
            // creates a savepoint, USE switches the database and PRINT sends a message to the
            // client.
            case "save": case "use": case "print": st.Kind = "noop"; return;
            case "backup": // BACKUP DATABASE name TO DISK = 'file': a copy of the connection's database file
                // Only the last token, the target file, is used, and it receives a SQLite copy of
                // the database, unlike SQL Server, which writes a backup-format file and honours
                // the WITH options.
                st.Sql = "vacuum into " + Tr(n - 1, n); return;
            // EXEC always fails here, even for procedures that were created, unlike SQL Server,
            // which runs an existing stored procedure.
            case "exec": case "execute": st.Kind = "error"; st.Error = $"Could not find stored procedure '{At(1).T}'."; return;
            default: st.Kind = "error"; st.Error = $"Statement '{f.T}' is not supported by this server."; return;
        }
    }

    // DECLARE @a type [= value], ...: one select of the initial values (null when none).
    void Declare()
    {
        st.Vars = new(); var vals = new List<string>();
        foreach (var (a, b) in Commas(1, ts.Count))
        {
            st.Vars.Add(ts[a].T); int eq = a + 1;
            while (eq < b && !ts[eq].Is("=")) eq++;
            if (IsText(TypeText(ts[a + 1].Is("as") ? a + 2 : a + 1, eq))) st.TextVars.Add(ts[a].T);
            vals.Add(eq < b ? Tr(eq + 1, b) : "null");
        }
        st.Sql = "select " + string.Join(", ", vals);
    }

    // SELECT @a = expr, @b = expr FROM ...: the select without the targets; its last row is assigned.
    void Assign()
    {
        st.Vars = new(); int e = 1, d = 0;
        for (; e < ts.Count; e++) { if (ts[e].Is("(")) d++; else if (ts[e].Is(")")) d--; else if (d == 0 && (ts[e].Is("from") || ts[e].Is("where") || ts[e].Is("order"))) break; }
        foreach (var (a, _) in Commas(1, e).AsEnumerable().Reverse())
            if (ts[a].K == K.Var && ts[a + 1].Is("=")) { st.Vars.Insert(0, ts[a].T); ts.RemoveRange(a, 2); }
        Mark(); st.Sql = Tr(0, ts.Count);
    }

    // SELECT alias = expr, ...: T-SQL's other form of "expr as alias" in the select list.
    void AliasEq()
    {
        int e = 1, d = 0;
        for (; e < ts.Count; e++) { if (ts[e].Is("(")) d++; else if (ts[e].Is(")")) d--; else if (d == 0 && (ts[e].Is("from") || ts[e].Is("into") || ts[e].Is("union") || ts[e].Is("where") || ts[e].Is("order") || ts[e].Is("group"))) break; }
        foreach (var (a, b) in Commas(1, e).AsEnumerable().Reverse())
            if (b - a > 2 && ts[a].K == K.Name && ts[a].Parts.Length == 1 && ts[a + 1].Is("="))
            { ts.Insert(b, new Tok { K = K.Word, T = "as" }); ts.Insert(b + 1, ts[a]); ts.RemoveRange(a, 2); }
    }

    int Close(int i) { int d = 0; for (int j = i; j < ts.Count; j++) { if (ts[j].Is("(")) d++; else if (ts[j].Is(")") && --d == 0) return j; } throw new ArgumentException(); }

    List<(int A, int B)> Commas(int a, int b)
    {
        var r = new List<(int, int)>(); int d = 0, s = a;
        for (int j = a; j < b; j++) { if (ts[j].Is("(")) d++; else if (ts[j].Is(")")) d--; else if (d == 0 && ts[j].Is(",")) { r.Add((s, j)); s = j + 1; } }
        if (b > s) r.Add((s, b));
        return r;
    }

    static string Ident(Tok t)
    {
        var p = t.Parts;
        if (p.Length > 1 && p[^2].Equals("dbo", StringComparison.OrdinalIgnoreCase)) p = p[^1..]; else if (p.Length > 2) p = p[^2..];
        return string.Join(".", p.Select(x => x.Contains(']') ? "\"" + x.Replace("\"", "\"\"") + "\"" : "[" + x + "]"));
    }

    static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

    // ---- column types from the catalog ----
    Col Column(Tok t)
    {
        if (t.K != K.Name) return null;
        var c = t.Parts[^1];
        IEnumerable<string> tables = t.Parts.Length >= 2 && cat.ContainsKey(t.Parts[^2]) ? new[] { t.Parts[^2] } : refTables;
        foreach (var tb in tables) { var col = cat[tb].FirstOrDefault(x => x.Name.Equals(c, StringComparison.OrdinalIgnoreCase)); if (col != null) return col; }
        return null;
    }

    static bool IsDate(string decl) => decl != null && Db.Kind(decl) == "datetime";
    static bool IsText(string decl) => decl != null && Db.Kind(decl) == "nvarchar";
    static bool IsInt(string decl) => decl != null && Db.Kind(decl) is "int" or "bigint" or "smallint" or "tinyint";

    // Marks literals and parameters that are compared with, or stored into, datetime columns.
    void Mark()
    {
        bool Dt(int j) => j >= 0 && j < ts.Count && IsDate(Column(ts[j])?.Decl);
        void M(int j) { if (j >= 0 && j < ts.Count && (ts[j].K == K.Str || ts[j].K == K.Var)) ts[j].Date = true; }
        for (int j = 0; j < ts.Count; j++)
        {
            if (!Dt(j)) continue;
            if (j > 0 && Cmp.Contains(ts[j - 1].T) && ts[j - 1].K == K.Op) M(j - 2);
            if (j + 1 < ts.Count && Cmp.Contains(ts[j + 1].T) && ts[j + 1].K == K.Op) M(j + 2);
            if (j > 0 && ts[j - 1].Is("between")) M(j - 2);
            if (j + 1 < ts.Count && ts[j + 1].Is("between")) { M(j + 2); M(j + 4); }
            if (j > 2 && ts[j - 1].Is("and") && ts[j - 3].Is("between")) M(j - 4);
        }
        foreach (var t in ts) if (t.Date && t.K == K.Str && Db.ParseDate(t.T) is DateTime d) t.T = Db.Fmt(d);
    }

    // ---- INSERT: supplies the column list SQL Server implies (declared order, identity skipped) ----
    string Insert()
    {
        int i = 1; if (ts[i].Is("into")) i++;
        var tbl = ts[i++]; st.Table = tbl.Parts[^1];
        List<string> cols = null;
        if (i < ts.Count && ts[i].Is("(") && !(i + 1 < ts.Count && ts[i + 1].Is("select")))
        {
            int c = Close(i); cols = Commas(i + 1, c).Select(r => ts[r.A].Parts?[^1] ?? ts[r.A].T).ToList(); i = c + 1;
        }
        else if (cat.TryGetValue(st.Table, out var cs) && !(i < ts.Count && ts[i].Is("default"))) cols = cs.Where(x => !x.Ident).Select(x => x.Name).ToList();
        if (cols != null && cat.TryGetValue(st.Table, out var tc) && i < ts.Count && ts[i].Is("values"))
            for (int j = i + 1; j < ts.Count && ts[j].Is("("); )
            {
                int c = Close(j); var vs = Commas(j + 1, c);
                for (int k = 0; k < vs.Count && k < cols.Count; k++)
                    if (vs[k].B - vs[k].A == 1 && IsDate(tc.FirstOrDefault(x => x.Name.Equals(cols[k], StringComparison.OrdinalIgnoreCase))?.Decl))
                    { var t = ts[vs[k].A]; if (t.K == K.Var || t.K == K.Str) { t.Date = true; if (t.K == K.Str && Db.ParseDate(t.T) is DateTime d) t.T = Db.Fmt(d); } }
                j = c + 1; if (j < ts.Count && ts[j].Is(",")) j++;
            }
        var list = cols == null ? "" : " (" + string.Join(", ", cols.Select(x => "[" + x + "]")) + ")";
        return "insert into " + Ident(tbl) + list + " " + Tr(i, ts.Count);
    }

    // ---- CREATE TABLE ----
    string CreateTable()
    {
        var tbl = ts[2]; int o = 3; if (!ts[o].Is("(")) throw new ArgumentException();
        int c = Close(o); var defs = new List<string>(); string ident = null; var pks = new List<string>();
        foreach (var (a, b) in Commas(o + 1, c))
        {
            int s = a; if (ts[s].Is("constraint")) s += 2;
            if (ts[s].Is("primary") || ts[s].Is("unique"))
            {
                int p = s; while (!ts[p].Is("(")) p++;
                var cols = Commas(p + 1, Close(p)).Select(r => ts[r.A].T).ToList();
                if (ts[s].Is("primary")) pks.AddRange(cols); else defs.Add("unique (" + string.Join(", ", cols.Select(x => "[" + x + "]")) + ")");
                continue;
            }
            // FOREIGN KEY and CHECK table constraints are dropped here, as are column-level
            // REFERENCES and CHECK in ColDef, so nothing enforces them, unlike SQL Server.
            if (ts[s].Is("foreign") || ts[s].Is("check")) continue;
            defs.Add(ColDef(a, b, out bool id, out bool pk));
            if (id) ident = ts[a].T; else if (pk) pks.Add(ts[a].T);
        }
        if (ident == null && pks.Count > 0) defs.Add("primary key (" + string.Join(", ", pks.Select(x => "[" + x + "]")) + ")");
        return "create table " + Ident(tbl) + " (" + string.Join(", ", defs) + ")";
    }

    string ColDef(int a, int b, out bool ident, out bool pk)
    {
        var name = ts[a].T; int i = a + 1; ident = pk = false;
        var type = ts[i++].T.ToLowerInvariant(); if (type == "integer") type = "int";
        if (i < b && ts[i].Is("("))
        {
            int c = Close(i); var args = string.Join(",", ts.Skip(i + 1).Take(c - i - 1).Where(x => x.K == K.Num).Select(x => x.T));
            if (args.Length > 0) type += "(" + args + ")"; i = c + 1;
        }
        var extra = new StringBuilder(); bool text = IsText(type);
        while (i < b)
        {
            var t = ts[i];
            if (t.Is("identity")) { ident = true; i++; if (i < b && ts[i].Is("(")) i = Close(i) + 1; }
            else if (t.Is("primary")) { pk = true; i += 2; }
            else if (t.Is("not")) { extra.Append(" not null"); i += 2; }
            else if (t.Is("null")) i++;
            else if (t.Is("unique")) { extra.Append(" unique"); i++; }
            else if (t.Is("constraint")) i += 2;
            else if (t.Is("collate")) i += 2;
            else if (t.Is("default"))
            {
                int s = ++i;
                if (ts[i].Is("(")) i = Close(i) + 1;
                else if (ts[i].Is("-")) i += 2;
                else { i++; if (i < b && ts[i].Is("(")) i = Close(i) + 1; }
                extra.Append(" default (" + Tr(s, i) + ")");
            }
            else if (t.Is("references")) { i += 2; if (i < b && ts[i].Is("(")) i = Close(i) + 1; }
            else if (t.Is("check")) i = Close(i + 1) + 1;
            else i++; // clustered, asc, rowguidcol, ...
        }
        // An identity column becomes a SQLite autoincrement key, so IDENTITY(seed, increment)
        // arguments are ignored and numbering starts at 1 in steps of 1, unlike SQL Server, which
        // honours the seed and increment.
        if (ident) return "[" + name + "] INTEGER PRIMARY KEY AUTOINCREMENT";
        return "[" + name + "] " + type + extra + (text ? " collate nocase" : "");
    }

    // ---- types of the top-level select list (COLMETADATA hints) ----
    void SelectCols()
    {
        int i = 1; if (ts.Count > i && (ts[i].Is("distinct") || ts[i].Is("all"))) i++;
        if (ts.Count > i && ts[i].Is("top")) { i++; i = ts[i].Is("(") ? Close(i) + 1 : i + 1; if (i < ts.Count && ts[i].Is("percent")) i++; if (i + 1 < ts.Count && ts[i].Is("with")) i += 2; }
        int e = i, d = 0;
        for (; e < ts.Count; e++) { if (ts[e].Is("(")) d++; else if (ts[e].Is(")")) d--; else if (d == 0 && (ts[e].Is("from") || ts[e].Is("into") || ts[e].Is("union") || ts[e].Is("where") || ts[e].Is("order") || ts[e].Is("group"))) break; }
        var items = Commas(i, e); int star = items.FindIndex(r => IsStar(r.A, r.B)), lastStar = items.FindLastIndex(r => IsStar(r.A, r.B));
        for (int k = 0; k < items.Count; k++)
        {
            var (a, b) = items[k];
            while (b - a > 2 && ts[a].Is("(") && Close(a) == b - 1) { a++; b--; }
            if (IsStar(a, b) || b - a == 1 && ts[a].K == K.Name) continue;
            bool alias = b - a >= 2 && (ts[b - 2].Is("as") || ts[b - 1].K == K.Name && ts[b - 1].Parts.Length == 1 && (ts[b - 2].Is(")") || ts[b - 2].Is("end") || ts[b - 2].K is K.Name or K.Num or K.Str or K.Var or K.Sys));
            int end = alias ? (ts[b - 2].Is("as") ? b - 2 : b - 1) : b;
            if (alias && end - a == 1 && ts[a].K == K.Name) continue;
            var type = Infer(a, end);
            if (star < 0 || k < star) st.Cols.Add((k, false, type, !alias));
            else if (k > lastStar) st.Cols.Add((items.Count - 1 - k, true, type, !alias));
        }
    }

    bool IsStar(int a, int b) => ts[a].Is("*") || b - a == 3 && ts[a + 1].Is(".") && ts[a + 2].Is("*");

    bool IsFunc(int i) => i + 1 < ts.Count && ts[i + 1].Is("(") && (ts[i].K == K.Name && !ts[i].Quoted && ts[i].Parts.Length == 1 || ts[i].Is("left") || ts[i].Is("right"))
        && !(i > 0 && (ts[i - 1].Is("into") || ts[i - 1].Is("table") || ts[i - 1].Is("insert") || ts[i - 1].Is("references") || ts[i - 1].Is("update") || ts[i - 1].Is("on") && ts[0].Is("create")));

    // Static T-SQL type of an expression range; null = unknown (decided from the values).
    string Infer(int a, int b)
    {
        if (b - a <= 0) return null;
        var t = ts[a];
        if (b - a == 1)
            return t.K switch
            {
                K.Str => "varchar",
                K.Num => t.T.Contains('.') ? $"numeric({Math.Max(t.T.Length - 1, 1)},{t.T.Length - t.T.IndexOf('.') - 1})" : "int",
                K.Var => strParam(t.T) ? "nvarchar" : null,
                K.Sys => t.T == "@@identity" ? "numeric(38,0)" : t.T == "@@version" ? "nvarchar" : "int",
                K.Name => Column(t)?.Decl,
                _ => null
            };
        if (t.Is("(") && Close(a) == b - 1) return ts[a + 1].Is("select") ? SubFirst(a + 1, b - 1) : Infer(a + 1, b - 1);
        if (t.Is("-") && b - a == 2) return Infer(a + 1, b);
        if (t.Is("case")) { for (int j = a; j < b; j++) if (ts[j].Is("then")) { int e = j + 1; while (e < b && !ts[e].Is("when") && !ts[e].Is("else") && !ts[e].Is("end")) e++; return Infer(j + 1, e); } }
        if (IsFunc(a) && Close(a + 1) == b - 1)
        {
            var args = Commas(a + 2, b - 1); string A(int k) => k < args.Count ? Infer(args[k].A, args[k].B) : null;
            switch (t.T.ToLowerInvariant())
            {
                case "count": case "len": case "datalength": case "charindex": case "year": case "month": case "day": case "datediff": return "int";
                case "count_big": case "row_number": case "rank": case "dense_rank": return "bigint";
                case "sum": { var x = A(0); return x == null ? null : Db.Kind(x) is "int" or "smallint" or "tinyint" or "bit" ? "int" : Db.Kind(x) == "decimal" ? "numeric(38," + Db.Scale(x) + ")" : x; }
                case "avg": { var x = A(0); return x == null ? null : Db.Kind(x) is "int" or "smallint" or "tinyint" ? "int" : Db.Kind(x) == "decimal" ? "numeric(38," + Math.Max(6, Db.Scale(x)) + ")" : x; }
                case "min": case "max": case "isnull": case "coalesce": case "abs": case "round": case "floor": case "ceiling": case "nullif": return A(0);
                case "getdate": case "getutcdate": case "sysdatetime": case "dateadd": return "datetime";
                case "scope_identity": case "ident_current": return "numeric(38,0)";
                case "cast": { int j = a + 2; int dd = 0; for (; j < b - 1; j++) { if (ts[j].Is("(")) dd++; else if (ts[j].Is(")")) dd--; else if (dd == 0 && ts[j].Is("as")) break; } return TypeText(j + 1, b - 1); }
                case "convert": return TypeText(args[0].A, args[0].B);
                case "upper": case "lower": case "ltrim": case "rtrim": case "substring": case "replace": case "left": case "right": case "newid": case "str": case "space": case "reverse": return "nvarchar";
                default: return null;
            }
        }
        // binary arithmetic / concatenation
        string best = null; int d = 0;
        for (int j = a; j < b; j++)
        {
            if (ts[j].Is("(")) d++; else if (ts[j].Is(")")) d--;
            if (d != 0 || !(ts[j].Is("+") || ts[j].Is("-") || ts[j].Is("*") || ts[j].Is("/") || ts[j].Is("%"))) continue;
            if (ts[j].Is("+") && Concat(j)) return "nvarchar";
        }
        foreach (var (x, y) in Operands(a, b))
        {
            var k = Infer(x, y); if (k == null) return null;
            var kk = Db.Kind(k);
            if (kk == "float") best = "float"; else if (kk == "decimal" && best != "float") best = "numeric(38," + Db.Scale(k) + ")"; else if (best == null) best = kk == "bigint" ? "bigint" : "int";
        }
        return best;
    }

    List<(int, int)> Operands(int a, int b)
    {
        var r = new List<(int, int)>(); int d = 0, s = a;
        for (int j = a; j < b; j++)
        {
            if (ts[j].Is("(")) d++; else if (ts[j].Is(")")) d--;
            else if (d == 0 && j > s && (ts[j].Is("+") || ts[j].Is("-") || ts[j].Is("*") || ts[j].Is("/") || ts[j].Is("%"))) { r.Add((s, j)); s = j + 1; }
            else if (d == 0 && (ts[j].K == K.Word || ts[j].K == K.Op && Cmp.Contains(ts[j].T))) return new() { (a, a) }; // not arithmetic
        }
        r.Add((s, b)); return r;
    }

    string SubFirst(int a, int b)
    {
        int i = a + 1; if (ts[i].Is("distinct")) i++;
        if (ts[i].Is("top")) { i++; i = ts[i].Is("(") ? Close(i) + 1 : i + 1; }
        int e = i, d = 0;
        for (; e < b; e++) { if (ts[e].Is("(")) d++; else if (ts[e].Is(")")) d--; else if (d == 0 && (ts[e].Is("from") || ts[e].Is(",") || ts[e].Is("as"))) break; }
        return Infer(i, e);
    }

    string TypeText(int a, int b) => string.Concat(ts.Skip(a).Take(b - a).Select(x => x.T)).ToLowerInvariant().Replace("(max)", "");

    // Is the '+' at j a string concatenation? Decided by the operand next to it on either side.
    bool Concat(int j)
    {
        bool Str(int a, int b) { var k = Infer(a, b); return k != null && (Db.Kind(k) == "nvarchar"); }
        int l = j - 1, la = l;
        if (l >= 0 && ts[l].Is(")")) { int d = 0; for (la = l; la >= 0; la--) { if (ts[la].Is(")")) d++; else if (ts[la].Is("(") && --d == 0) break; } if (la > 0 && IsFunc(la - 1)) la--; }
        if (l >= 0 && Str(la, l + 1)) return true;
        int r = j + 1, rb = r + 1;
        if (r < ts.Count && IsFunc(r)) rb = Close(r + 1) + 1; else if (r < ts.Count && ts[r].Is("(")) rb = Close(r) + 1;
        return r < ts.Count && Str(r, rb);
    }

    // ---- generic expression / clause translation ----
    string Tr(int a, int b)
    {
        var o = new StringBuilder(); string limit = null;
        void E(string s) { if (o.Length > 0) o.Append(' '); o.Append(s); }
        for (int i = a; i < b; i++)
        {
            var t = ts[i];
            if (t.Is("("))
            {
                int c = Close(i);
                if (i > 0 && ts[i - 1].Is("with") || c == i + 2 && ts[i + 1].K == K.Name && ts[i + 1].T.ToLowerInvariant() is "nolock" or "rowlock" or "updlock" or "readpast" or "holdlock" or "tablock")
                { if (o.ToString().EndsWith(" with")) o.Length -= 5; i = c; continue; }
                E("(" + Tr(i + 1, c) + ")"); i = c; continue;
            }
            if (t.Is("select"))
            {
                E("select");
                if (i + 1 < b && (ts[i + 1].Is("distinct") || ts[i + 1].Is("all"))) E(ts[++i].T.ToLowerInvariant());
                if (i + 1 < b && ts[i + 1].Is("top"))
                {
                    i += 2;
                    if (ts[i].Is("(")) { int c = Close(i); limit = Tr(i + 1, c); i = c; } else limit = Tr(i, i + 1);
                    // TOP n PERCENT becomes LIMIT n, so it returns n rows, unlike SQL Server,
                    // which returns n percent of the rows.
                    if (i + 1 < b && ts[i + 1].Is("percent")) i++;
                    // WITH TIES is dropped, so exactly the limit is returned, unlike SQL Server,
                    // which adds the rows that tie with the last one on the ORDER BY.
                    if (i + 2 < b && ts[i + 1].Is("with") && ts[i + 2].Is("ties")) i += 2;
                }
                continue;
            }
            if (IsFunc(i)) { i = Func(i, out var s); E(s); continue; }
            if (t.Is("clustered") || t.Is("nonclustered")) continue;
            if (t.Is("collate") && i + 1 < b) { E(ts[++i].T.Contains("_CS_", StringComparison.OrdinalIgnoreCase) ? "collate binary" : "collate nocase"); continue; }
            if (t.Is("on") && ts[0].Is("create") && i + 1 < b && ts[i + 1].T.Equals("primary", StringComparison.OrdinalIgnoreCase)) { i++; continue; }
            switch (t.K)
            {
                case K.Name: E(Ident(t)); break;
                case K.Str: E(Lit(t.T)); break;
                case K.Num: E(t.T); break;
                case K.Var: E(t.T); if (!st.Params.Contains(t.T)) st.Params.Add(t.T); if (t.Date) st.DateParams.Add(t.T); break;
                case K.Sys:
                    // @@ERROR always reads 0 and unlisted @@ variables read null here, unlike SQL
                    // Server, which reports the last statement's error number and each variable's
                    // real value.
                    var v = t.T is "@@identity" or "@@rowcount" or "@@trancount" or "@@version" or "@@spid" ? "@__" + t.T[2..] : t.T == "@@error" ? "0" : "null";
                    E(v); if (v.StartsWith('@') && !st.Params.Contains(v)) st.Params.Add(v); break;
                case K.Op: E(t.T == "+" && Concat(i) ? "||" : t.T); break;
                default: E(t.T.ToLowerInvariant()); break;
            }
        }
        if (limit != null) E("limit " + limit);
        return o.ToString();
    }

    int Func(int i, out string s)
    {
        var name = ts[i].T.ToLowerInvariant(); int c = Close(i + 1); var args = Commas(i + 2, c);
        string A(int k) => k < args.Count ? Tr(args[k].A, args[k].B) : "null";
        string P(int k) => Lit(ts[args[k].A].T.ToLowerInvariant());
        // NEWID gives 32 lowercase hex digits without hyphens here, unlike SQL Server's hyphenated
        // uniqueidentifier, and CHARINDEX ignores an optional third start-position argument, which
        // SQL Server honours.
        s = name switch
        {
            "cast" => CastExpr(i + 2, c),
            "convert" => $"tsql_conv({Lit(TypeText(args[0].A, args[0].B))}, {A(1)}, {A(2)})",
            "isnull" => $"ifnull({A(0)}, {A(1)})",
            "len" => $"length(rtrim({A(0)}))",
            "datalength" => $"tsql_datalength({A(0)})",
            "getdate" or "sysdatetime" => "strftime('%Y-%m-%d %H:%M:%f','now','localtime')",
            "getutcdate" => "strftime('%Y-%m-%d %H:%M:%f','now')",
            "newid" => "lower(hex(randomblob(16)))",
            "scope_identity" or "ident_current" => "@__identity",
            "charindex" => $"instr({A(1)}, {A(0)})",
            "substring" => $"substr({A(0)}, {A(1)}, {A(2)})",
            "left" => $"substr({A(0)}, 1, {A(1)})",
            "right" => $"substr({A(0)}, -({A(1)}))",
            "year" => $"cast(strftime('%Y', {A(0)}) as integer)",
            "month" => $"cast(strftime('%m', {A(0)}) as integer)",
            "day" => $"cast(strftime('%d', {A(0)}) as integer)",
            "dateadd" => $"tsql_dateadd({P(0)}, {A(1)}, {A(2)})",
            "datediff" => $"tsql_datediff({P(0)}, {A(1)}, {A(2)})",
            "count_big" => $"count({Tr(i + 2, c)})",
            "avg" when args.Count == 1 && IsInt(Infer(args[0].A, args[0].B)) => $"cast(avg({A(0)}) as integer)",
            _ => name + "(" + Tr(i + 2, c) + ")"
        };
        // IDENT_CURRENT's table argument is ignored here, so it gives the same value as
        // SCOPE_IDENTITY, unlike SQL Server, which returns the last identity generated for the
        // named table in any session.
        if (name == "scope_identity" || name == "ident_current") { if (!st.Params.Contains("@__identity")) st.Params.Add("@__identity"); }
        return c;
    }

    string CastExpr(int a, int b)
    {
        int j = a, d = 0;
        for (; j < b; j++) { if (ts[j].Is("(")) d++; else if (ts[j].Is(")")) d--; else if (d == 0 && ts[j].Is("as")) break; }
        return $"tsql_conv({Lit(TypeText(j + 1, b))}, {Tr(a, j)}, null)";
    }
}
