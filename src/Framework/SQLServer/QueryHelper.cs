using System;
using System.Collections;
using System.Data;
using System.Text;

namespace DIALOG.Framework.SQLServer
{
	/// <summary>
	/// Builds the select statements of a collection.
	/// </summary>
	public class QueryHelper
	{
		// The values of the parameters of each query built by BuildAdHocSelect, by query text, until
		// DataAccessHelper.SelectInto binds them.
		private static Hashtable s_Parameters = new Hashtable();

		private IDataCollection m_Collection;

		/// <summary>Initializes a new instance for the specified collection.</summary>
		public QueryHelper(IDataCollection collection)
		{
			m_Collection = collection;
		}

		/// <summary>Returns the statement that selects every row of the collection's table.</summary>
		public string BuildAdHocSelectAll()
		{
			return "select * from [" + m_Collection.BaseTable.TableName + "]";
		}

		/// <summary>
		/// <para>Returns the statement that selects the rows matching the values set on the rows of
		/// the collection's table (query by example).</para>
		/// <para>Every non-null value of a row is a condition, the conditions of a row are joined by
		/// and, the rows by or. A new local key (a negative AutoIncrement value) and binary values
		/// are no conditions. Returns an empty string when there is no condition.</para>
		/// </summary>
		public string BuildAdHocSelect()
		{
			Hashtable parameters = new Hashtable();
			StringBuilder rows = new StringBuilder();

			foreach(DataRow row in m_Collection.BaseTable.Rows)
			{
				if(row.RowState == DataRowState.Deleted)
					continue;

				StringBuilder conditions = new StringBuilder();
				foreach(DataColumn column in row.Table.Columns)
				{
					object value = row[column];
					if(value == DBNull.Value || value is byte[])
						continue;
					if(column.AutoIncrement && Convert.ToInt64(value) < 0)
						continue;

					string name = "@p" + parameters.Count;
					parameters[name] = value;
					if(conditions.Length > 0)
						conditions.Append(" and ");
					conditions.Append("[" + column.ColumnName + "] = " + name);
				}

				if(conditions.Length > 0)
				{
					if(rows.Length > 0)
						rows.Append(" or ");
					rows.Append("(" + conditions.ToString() + ")");
				}
			}

			if(rows.Length == 0)
				return "";

			string query = BuildAdHocSelectAll() + " where " + rows.ToString();
			lock(s_Parameters.SyncRoot)
				s_Parameters[query] = parameters;
			return query;
		}

		/// <summary>
		/// Returns the parameter values kept for the query, by parameter name, and forgets them; an
		/// empty table for a query that has none.
		/// </summary>
		internal static Hashtable TakeParameters(string query)
		{
			lock(s_Parameters.SyncRoot)
			{
				Hashtable parameters = (Hashtable)s_Parameters[query];
				s_Parameters.Remove(query);
				return parameters == null ? new Hashtable() : parameters;
			}
		}
	}
}
