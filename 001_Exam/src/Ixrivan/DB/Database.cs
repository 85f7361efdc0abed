using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Ixrivan.DB
{
	/// <summary>
	/// One SQL Server database. Parameters are positional: the i-th value (from 0) is bound to @{i+1}; null goes as DBNull.
	/// </summary>
	public class Database
	{
		private string _connectionString;

		public Database(string connectionString)
		{
			_connectionString = connectionString;
		}

		public void Execute(string sql)
		{
			Execute(sql, new ArrayList());
		}

		public void Execute(string sql, ArrayList parameters)
		{
			using (SqlConnection connection = new SqlConnection(_connectionString))
			{
				connection.Open();
				Command(connection, sql, parameters).ExecuteNonQuery();
			}
		}

		public DataView Query(string sql)
		{
			return QueryTable(sql, new ArrayList()).DefaultView;
		}

		public DataView Query(string sql, ArrayList parameters)
		{
			return QueryTable(sql, parameters).DefaultView;
		}

		public DataView Query(string sql, params object[] parameters)
		{
			return QueryTable(sql, new ArrayList(parameters)).DefaultView;
		}

		public DataTable QueryTable(string sql, ArrayList parameters)
		{
			DataTable table = new DataTable();
			using (SqlConnection connection = new SqlConnection(_connectionString))
			{
				connection.Open();
				new SqlDataAdapter(Command(connection, sql, parameters)).Fill(table);
			}
			return table;
		}

		/// <summary>The first column of the first row, or null when there is no row.</summary>
		public object QueryScalar(string sql)
		{
			using (SqlConnection connection = new SqlConnection(_connectionString))
			{
				connection.Open();
				return Command(connection, sql, new ArrayList()).ExecuteScalar();
			}
		}

		/// <summary>Runs an insert and returns the identity it made (SQL Server needs no sequence; the name is not used).</summary>
		public int ExecuteReturnID(string sql, string sequenceName, ArrayList parameters)
		{
			using (SqlConnection connection = new SqlConnection(_connectionString))
			{
				connection.Open();
				return Convert.ToInt32(Command(connection, sql + " select SCOPE_IDENTITY()", parameters).ExecuteScalar());
			}
		}

		private static SqlCommand Command(SqlConnection connection, string sql, ArrayList parameters)
		{
			SqlCommand command = new SqlCommand(sql, connection);
			for (int i = 0; i < parameters.Count; i++)
				command.Parameters.AddWithValue("@" + (i + 1), parameters[i] ?? DBNull.Value);
			return command;
		}
	}
}
