using System;
using System.Data.SqlClient;
using System.IO;
using DIALOG.Framework.SQLServer;
using Xunit;

// The tests share the static DataAccessHelper.ConnectionString, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DIALOG.Tests
{
	/// <summary>
	/// Points DataAccessHelper at a new database file of the stand-in for each test, and reads the
	/// database back directly.
	/// </summary>
	public abstract class Database : IDisposable
	{
		private string m_File = Path.Combine(Path.GetTempPath(), "dialog-" + Guid.NewGuid().ToString("N") + ".db");

		protected Database()
		{
			DataAccessHelper.ConnectionString = "Data Source=" + m_File;
		}

		public void Dispose()
		{
			File.Delete(m_File);
		}

		/// <summary>The first value of the first row the query returns.</summary>
		protected static object Scalar(string query)
		{
			using(SqlConnection connection = new SqlConnection(DataAccessHelper.ConnectionString))
			{
				connection.Open();
				return new SqlCommand(query, connection).ExecuteScalar();
			}
		}

		/// <summary>The number of rows of the table (and where clause).</summary>
		protected static int Count(string from)
		{
			return Convert.ToInt32(Scalar("select count(*) from " + from));
		}
	}
}
