// Stand-in for System.Data.SqlClient's SqlCommand, SqlTransaction and SqlParameterCollection: the
// statement text and its @-named parameters go to SQLite as they are. Only the members the DIALOG
// framework calls are here.
using System;
using System.Data;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
	/// <summary>A statement, or several, to run on a connection.</summary>
	public class SqlCommand
	{
		private SqliteCommand m_Command;
		private SqlParameterCollection m_Parameters;

		/// <summary>Initializes a new command on the connection.</summary>
		public SqlCommand(string commandText, SqlConnection connection) : this(commandText, connection, null) {}

		/// <summary>Initializes a new command on the connection, within the transaction.</summary>
		public SqlCommand(string commandText, SqlConnection connection, SqlTransaction transaction)
		{
			m_Command = connection.Connection.CreateCommand();
			m_Command.CommandText = commandText;
			if(transaction != null)
				m_Command.Transaction = transaction.Transaction;
			m_Parameters = new SqlParameterCollection(m_Command.Parameters);
		}

		/// <summary>The statement text.</summary>
		public string CommandText
		{
			get {return m_Command.CommandText;}
			set {m_Command.CommandText = value;}
		}

		/// <summary>The parameters of the statement.</summary>
		public SqlParameterCollection Parameters
		{
			get {return m_Parameters;}
		}

		/// <summary>Runs the statements and returns the rows of the first that returns rows.</summary>
		public IDataReader ExecuteReader()
		{
			return m_Command.ExecuteReader();
		}

		/// <summary>Runs the statements and returns the first value of the first that returns rows.</summary>
		public object ExecuteScalar()
		{
			return m_Command.ExecuteScalar();
		}

		/// <summary>Runs the statements and returns the number of rows they changed.</summary>
		public int ExecuteNonQuery()
		{
			return m_Command.ExecuteNonQuery();
		}
	}

	/// <summary>The parameters of a command.</summary>
	public class SqlParameterCollection
	{
		private SqliteParameterCollection m_Parameters;

		internal SqlParameterCollection(SqliteParameterCollection parameters)
		{
			m_Parameters = parameters;
		}

		/// <summary>The number of parameters.</summary>
		public int Count
		{
			get {return m_Parameters.Count;}
		}

		/// <summary>Adds a parameter with its value; null stands for DBNull.</summary>
		public void AddWithValue(string parameterName, object value)
		{
			m_Parameters.AddWithValue(parameterName, value == null ? DBNull.Value : value);
		}
	}

	/// <summary>A transaction of a connection.</summary>
	public class SqlTransaction
	{
		private SqliteTransaction m_Transaction;

		internal SqlTransaction(SqliteTransaction transaction)
		{
			m_Transaction = transaction;
		}

		internal SqliteTransaction Transaction
		{
			get {return m_Transaction;}
		}

		/// <summary>Makes the changes of the transaction permanent.</summary>
		public void Commit()
		{
			m_Transaction.Commit();
		}

		/// <summary>Undoes the changes of the transaction.</summary>
		public void Rollback()
		{
			m_Transaction.Rollback();
		}
	}
}
