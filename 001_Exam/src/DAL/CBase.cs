using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>The hospital database (connection string "His"): queries and statements, alone or in one transaction.
    /// Values go in as parameters @p0, @p1, ... in the order given.</summary>
    public class CBase : IDisposable
    {
        readonly SqlConnection conn;
        SqlTransaction tran;

        public CBase()
        {
            conn = new SqlConnection(ConfigurationManager.ConnectionStrings["His"].ConnectionString);
            conn.Open();
        }

        public void BeginTransaction() { tran = conn.BeginTransaction(); }

        public void Commit() { tran.Commit(); tran = null; }

        public void RollBack() { if (tran != null) tran.Rollback(); tran = null; }

        public void Dispose() { RollBack(); conn.Dispose(); }

        SqlCommand Command(string sql, object[] args)
        {
            var cmd = new SqlCommand(sql, conn, tran);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Runs a statement (or a batch) and returns the rows it changed.</summary>
        public int Execute(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery();
        }

        public DataTable Query(string sql, params object[] args)
        {
            var dt = new DataTable();
            using (var cmd = Command(sql, args))
            using (var da = new SqlDataAdapter(cmd)) da.Fill(dt);
            return dt;
        }

        /// <summary>The first column of the first row, or null.</summary>
        public object Scalar(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args))
            {
                object v = cmd.ExecuteScalar();
                return v == DBNull.Value ? null : v;
            }
        }

        public static DataTable myDataTable(string sql, params object[] args)
        {
            using (var db = new CBase()) return db.Query(sql, args);
        }

        public static int ExecuteSql(string sql, params object[] args)
        {
            using (var db = new CBase()) return db.Execute(sql, args);
        }

        public static object GetScalar(string sql, params object[] args)
        {
            using (var db = new CBase()) return db.Scalar(sql, args);
        }

        /// <summary>" where p1 and p2 ..." from a list of SQL predicates ("" for none).</summary>
        public static string Where(ArrayList predicates)
        {
            if (predicates == null || predicates.Count == 0) return "";
            var parts = new string[predicates.Count];
            for (int i = 0; i < parts.Length; i++) parts[i] = "(" + predicates[i] + ")";
            return " where " + string.Join(" and ", parts);
        }
    }
}
