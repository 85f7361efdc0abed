using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Runs SQL on the database of the newer folders (the connection string under the key connectionString).
/// </summary>
public class DBHelper
{
    public static readonly DBHelper Instance = new DBHelper();

    SqlCommand Command(string sql, SqlParameter[] ps)
    {
        SqlCommand cmd = new SqlCommand(sql, new SqlConnection(Helper.GetCon()));
        if (ps != null) cmd.Parameters.AddRange(ps);
        return cmd;
    }

    // Runs the command on its own connection; the parameters are freed for reuse afterwards.
    T Run<T>(string sql, SqlParameter[] ps, Func<SqlCommand, T> run)
    {
        using (SqlCommand cmd = Command(sql, ps))
        using (cmd.Connection)
        {
            T r = run(cmd);
            cmd.Parameters.Clear();
            return r;
        }
    }

    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] ps)
    {
        return Run(sql, ps, cmd => { DataSet ds = new DataSet(); new SqlDataAdapter(cmd).Fill(ds); return ds; });
    }

    /// <summary>The first column of the first row as text; null when there is no row.</summary>
    public string ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public string ExeScalar(string sql, SqlParameter[] ps)
    {
        return Run(sql, ps, cmd => { cmd.Connection.Open(); object o = cmd.ExecuteScalar(); return o == null ? null : o.ToString(); });
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] ps)
    {
        return Run(sql, ps, cmd => { cmd.Connection.Open(); return cmd.ExecuteNonQuery(); });
    }

    /// <summary>A reader whose Close also closes its connection.</summary>
    public SqlDataReader ExeDataReader(string sql)
    {
        SqlCommand cmd = Command(sql, null);
        cmd.Connection.Open();
        return cmd.ExecuteReader(CommandBehavior.CloseConnection);
    }
}
