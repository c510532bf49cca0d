using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace DIALOG.Framework.SQLServer
{
	/// <summary>
	/// Reads rows from and writes them to the SQL Server database.
	/// </summary>
	public class DataAccessHelper
	{
		/// <summary>
		/// The connection string of the database, read from the application's configuration
		/// (appSettings key ConnectionString).
		/// </summary>
		public static string ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];

		/// <summary>
		/// Runs the query and loads the rows it returns into the table, in the table's column
		/// types.
		/// </summary>
		/// <param name="query">The select statement, as QueryHelper built it.</param>
		/// <param name="table">The table the rows are loaded into.</param>
		public static void SelectInto(string query, DataTable table)
		{
			Hashtable parameters = QueryHelper.TakeParameters(query);

			using(SqlConnection connection = new SqlConnection(ConnectionString))
			{
				connection.Open();
				SqlCommand command = new SqlCommand(query, connection);
				foreach(DictionaryEntry parameter in parameters)
					command.Parameters.AddWithValue((string)parameter.Key, parameter.Value);

				using(IDataReader reader = command.ExecuteReader())
				{
					// The reader's ordinal of each column of the table, -1 where it has none.
					int[] ordinals = new int[table.Columns.Count];
					for(int i=0; i<ordinals.Length; i++)
					{
						ordinals[i] = -1;
						for(int j=0; j<reader.FieldCount; j++)
							if(string.Compare(reader.GetName(j), table.Columns[i].ColumnName, true) == 0)
								ordinals[i] = j;
					}

					object[] values = new object[ordinals.Length];
					while(reader.Read())
					{
						for(int i=0; i<ordinals.Length; i++)
						{
							object value = ordinals[i] < 0 ? DBNull.Value : reader.GetValue(ordinals[i]);
							Type type = table.Columns[i].DataType;
							if(value != DBNull.Value && !type.IsInstanceOfType(value))
								value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
							values[i] = value;
						}
						table.LoadDataRow(values, true);
					}
				}
			}
		}

		/// <summary>
		/// Writes the pending changes of the collection's items to the database in one transaction,
		/// and with cascade those of their parents and child collections.
		/// </summary>
		public static void Save(IDataCollection collection, bool cascade)
		{
			SaveContext context = new SaveContext(cascade);
			context.Run(collection, null);
		}

		/// <summary>
		/// Writes the pending changes of the item to the database in one transaction, and with
		/// cascade those of its parents and child collections.
		/// </summary>
		public static void Save(IDataItem item, bool cascade)
		{
			SaveContext context = new SaveContext(cascade);
			context.Run(null, item);
		}

		/// <summary>
		/// The state of one Save: its transaction, the items and collections already saved, and the
		/// items whose changes are accepted once the transaction commits.
		/// </summary>
		private class SaveContext
		{
			private bool m_Cascade;
			private SqlConnection m_Connection;
			private SqlTransaction m_Transaction;
			private Hashtable m_Saved = new Hashtable();
			private ArrayList m_Written = new ArrayList();
			private ArrayList m_Owners = new ArrayList();

			internal SaveContext(bool cascade)
			{
				m_Cascade = cascade;
			}

			internal void Run(IDataCollection collection, IDataItem item)
			{
				using(m_Connection = new SqlConnection(ConnectionString))
				{
					m_Connection.Open();
					m_Transaction = m_Connection.BeginTransaction();
					try
					{
						if(collection != null)
							SaveCollection(collection);
						else
							SaveItem(item, item.Collection);
						m_Transaction.Commit();
					}
					catch
					{
						m_Transaction.Rollback();
						throw;
					}
				}

				// Once the database holds the changes, the rows accept them, and a deleted item
				// leaves the collection it was saved through, which takes its row out of the table.
				for(int i=0; i<m_Written.Count; i++)
				{
					IDataItem written = (IDataItem)m_Written[i];
					IDataCollection owner = (IDataCollection)m_Owners[i];
					if(written.DataRow.RowState != DataRowState.Deleted)
						written.DataRow.AcceptChanges();
					else if(owner.Items.Contains(written) && written.DataRow.Table == owner.BaseTable)
						owner.Items.Remove(written);
					else
						written.DataRow.AcceptChanges();
				}
			}

			private void SaveCollection(IDataCollection collection)
			{
				if(m_Saved.Contains(collection))
					return;
				m_Saved[collection] = collection;

				object[] items = new object[collection.Items.Count];
				collection.Items.CopyTo(items, 0);
				foreach(IDataItem item in items)
					SaveItem(item, collection);
			}

			private void SaveItem(IDataItem item, IDataCollection owner)
			{
				if(item.DataRow == null || m_Saved.Contains(item))
					return;
				m_Saved[item] = item;

				if(item.DataRow.RowState == DataRowState.Deleted)
				{
					if(m_Cascade)
						foreach(IDataCollection collection in item.ActiveCollections.ToArray())
							SaveCollection(collection);
					else
						ClearChildReferences(item);
					Write(item, owner);
					if(m_Cascade)
						foreach(IDataItem parent in item.ActiveParents.ToArray())
							SaveItem(parent, parent.Collection);
				}
				else
				{
					if(m_Cascade)
						foreach(IDataItem parent in item.ActiveParents.ToArray())
							SaveItem(parent, parent.Collection);
					TakeParentKeys(item);
					Write(item, owner);
					if(m_Cascade)
						foreach(IDataCollection collection in item.ActiveCollections.ToArray())
							SaveCollection(collection);
				}
			}

			/// <summary>
			/// Copies the key of each live parent of the item into the item's foreign key columns,
			/// where they differ.
			/// </summary>
			private void TakeParentKeys(IDataItem item)
			{
				DataRow row = item.DataRow;
				foreach(IDataItem parent in item.ActiveParents)
				{
					DataRow parentRow = parent.DataRow;
					if(parentRow == null || parentRow.RowState == DataRowState.Deleted || parentRow.RowState == DataRowState.Detached)
						continue;

					foreach(DataRelation relation in row.Table.ParentRelations)
						if(relation.ParentTable.TableName == parentRow.Table.TableName)
							for(int i=0; i<relation.ChildColumns.Length; i++)
							{
								object key = parentRow[relation.ParentColumns[i].ColumnName];
								if(!key.Equals(row[relation.ChildColumns[i]]))
									row[relation.ChildColumns[i]] = key;
							}
				}
			}

			/// <summary>
			/// Sets to null, in the database, the references of the children of the item's deleted
			/// row, through each child relation its DataSet holds.
			/// </summary>
			private void ClearChildReferences(IDataItem item)
			{
				DataRow row = item.DataRow;
				foreach(DataRelation relation in row.Table.ChildRelations)
				{
					SqlCommand command = new SqlCommand("", m_Connection, m_Transaction);
					StringBuilder columns = new StringBuilder();
					foreach(DataColumn column in relation.ChildColumns)
						columns.Append(columns.Length == 0 ? "" : ", ").Append("[" + column.ColumnName + "] = null");
					command.CommandText = "update [" + relation.ChildTable.TableName + "] set " + columns +
						KeyCondition(command, row, relation.ChildColumns, relation.ParentColumns);
					command.ExecuteNonQuery();
				}
			}

			/// <summary>Sends the statement that the state of the item's row calls for.</summary>
			private void Write(IDataItem item, IDataCollection owner)
			{
				DataRow row = item.DataRow;
				DataTable table = row.Table;
				SqlCommand command = new SqlCommand("", m_Connection, m_Transaction);
				StringBuilder sql = new StringBuilder();
				DataColumn identity = null;

				switch(row.RowState)
				{
					case DataRowState.Added:
						StringBuilder values = new StringBuilder();
						foreach(DataColumn column in table.Columns)
						{
							if(column.AutoIncrement)
							{
								identity = column;
								continue;
							}
							sql.Append(sql.Length == 0 ? "" : ", ").Append("[" + column.ColumnName + "]");
							values.Append(values.Length == 0 ? "" : ", ").Append(AddParameter(command, row[column]));
						}
						sql.Insert(0, "insert into [" + table.TableName + "] (").Append(") values (" + values + ")");
						if(identity != null)
							sql.Append("; select SCOPE_IDENTITY()");
						break;

					case DataRowState.Modified:
						foreach(DataColumn column in table.Columns)
							if(!column.AutoIncrement)
								sql.Append(sql.Length == 0 ? "" : ", ").Append("[" + column.ColumnName + "] = " + AddParameter(command, row[column]));
						sql.Insert(0, "update [" + table.TableName + "] set ").Append(KeyCondition(command, row, table.PrimaryKey, table.PrimaryKey));
						break;

					case DataRowState.Deleted:
						sql.Append("delete from [" + table.TableName + "]").Append(KeyCondition(command, row, table.PrimaryKey, table.PrimaryKey));
						break;

					default:
						return;
				}

				command.CommandText = sql.ToString();
				if(identity != null)
					row[identity] = Convert.ChangeType(command.ExecuteScalar(), identity.DataType, CultureInfo.InvariantCulture);
				else
					command.ExecuteNonQuery();

				m_Written.Add(item);
				m_Owners.Add(owner);
			}

			/// <summary>
			/// Returns the where clause that finds the rows whose columns hold the original values of
			/// the row's key columns, column by column.
			/// </summary>
			private string KeyCondition(SqlCommand command, DataRow row, DataColumn[] columns, DataColumn[] keys)
			{
				StringBuilder condition = new StringBuilder();
				for(int i=0; i<columns.Length; i++)
					condition.Append(i == 0 ? " where " : " and ")
						.Append("[" + columns[i].ColumnName + "] = " + AddParameter(command, row[keys[i], DataRowVersion.Original]));
				return condition.ToString();
			}

			private string AddParameter(SqlCommand command, object value)
			{
				string name = "@p" + command.Parameters.Count;
				command.Parameters.AddWithValue(name, value);
				return name;
			}
		}
	}
}
