// Stand-in for SQL Server and System.Data.SqlClient's SqlConnection: it opens a SQLite database file
// (Microsoft.Data.Sqlite) in place of a SQL Server database, and creates Northwind in it when the file
// holds no tables. Only the members the DIALOG framework calls are here.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
	/// <summary>A connection to the database file that the connection string's Data Source names.</summary>
	public class SqlConnection : IDisposable
	{
		private SqliteConnection m_Connection;
		private string m_DataSource;

		/// <summary>Initializes a new connection; Data Source names the SQLite file.</summary>
		public SqlConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			m_DataSource = (string)builder["Data Source"];

			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = m_DataSource;
			sqlite.ForeignKeys = true;
			sqlite.Pooling = false;
			m_Connection = new SqliteConnection(sqlite.ConnectionString);
		}

		/// <summary>The name of the database: its file name without the extension.</summary>
		public string Database
		{
			get {return Path.GetFileNameWithoutExtension(m_DataSource);}
		}

		internal SqliteConnection Connection
		{
			get {return m_Connection;}
		}

		/// <summary>Opens the database, creating the Northwind sample in it when it has no tables.</summary>
		public void Open()
		{
			m_Connection.Open();
			Catalog.Register(m_Connection);

			if(Convert.ToInt64(Scalar("select count(*) from sqlite_master where type = 'table'")) == 0)
			{
				using(Stream stream = typeof(SqlConnection).Assembly.GetManifestResourceStream("Northwind.sql"))
				using(StreamReader reader = new StreamReader(stream))
				using(SqliteCommand command = m_Connection.CreateCommand())
				{
					command.CommandText = reader.ReadToEnd();
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>Starts a transaction.</summary>
		public SqlTransaction BeginTransaction()
		{
			return new SqlTransaction(m_Connection.BeginTransaction());
		}

		/// <summary>Closes the connection.</summary>
		public void Dispose()
		{
			m_Connection.Dispose();
		}

		private object Scalar(string sql)
		{
			using(SqliteCommand command = m_Connection.CreateCommand())
			{
				command.CommandText = sql;
				return command.ExecuteScalar();
			}
		}
	}
}
