using System;
using System.Data;

namespace DIALOG.Framework
{
	/// <summary>
	/// Brings the row of an item into another DataSet, so that the collections and items that
	/// share that DataSet work on the same rows.
	/// </summary>
	public class MergeHelper
	{
		/// <summary>
		/// <para>Makes the row of the item a row of the DataSet and points the item at it.</para>
		/// <para>A new (added) row becomes a new row of the DataSet's table, with that table's next
		/// local key; a loaded row takes the place of the row with the same primary key, or is
		/// imported with its state. The item's collection then points at the DataSet, and its other
		/// rows of the item's old DataSet move along by the same rule.</para>
		/// </summary>
		/// <param name="item">The item whose row is merged.</param>
		/// <param name="dataSet">The DataSet that is to hold the row.</param>
		/// <returns>The row of the item as it now stands in the DataSet.</returns>
		public static DataRow Merge(IDataItem item, DataSet dataSet)
		{
			DataRow row = item.DataRow;
			DataSet source = row.Table.DataSet;

			if(source == dataSet)
				return row;

			// The tables and relations the item's own DataSet has and this one lacks come along, so
			// that the item keeps its own lookups.
			if(source != null)
				dataSet.Merge(source.Clone(), false, MissingSchemaAction.Add);

			DataTable table = dataSet.Tables[row.Table.TableName];
			DataRow mergedRow = MergeRow(row, table);
			item.DataRow = mergedRow;

			// The item's collection points at the DataSet too, so that the item finds its parents and
			// children in the DataSet that holds its row. The collection's other rows of the same
			// DataSet come along, so that they keep finding theirs.
			foreach(IDataItem other in item.Collection.Items)
				if(other != item && other.DataRow != null && other.DataRow.Table.DataSet == source)
					other.DataRow = MergeRow(other.DataRow, table);
			item.Collection.DataSet = dataSet;
			item.Collection.BaseTable = table;
			return mergedRow;
		}

		/// <summary>
		/// Makes the row a row of the table: an added row becomes a new row, a loaded row takes the
		/// place of the row with the same primary key, or is imported with its state.
		/// </summary>
		private static DataRow MergeRow(DataRow row, DataTable table)
		{
			DataRow mergedRow = null;

			if(row.RowState == DataRowState.Added)
			{
				mergedRow = table.NewRow();
				foreach(DataColumn column in row.Table.Columns)
					if(!column.AutoIncrement && table.Columns.Contains(column.ColumnName))
						mergedRow[column.ColumnName] = row[column];
				table.Rows.Add(mergedRow);
			}
			else
			{
				if(table.PrimaryKey.Length > 0)
				{
					object[] key = new object[table.PrimaryKey.Length];
					for(int i=0; i<key.Length; i++)
						key[i] = row[table.PrimaryKey[i].ColumnName];
					mergedRow = table.Rows.Find(key);
				}

				if(mergedRow == null)
				{
					table.ImportRow(row);
					mergedRow = table.Rows[table.Rows.Count - 1];
				}
			}
			return mergedRow;
		}
	}
}
