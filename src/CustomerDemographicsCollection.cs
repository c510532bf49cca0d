/*
 * Holds CustomerDemographics items over a DataSet built in Init, with CustomerDemographics as the
 * base table and CustomerCustomerDemo as its child through one relation on CustomerTypeID.
 * QueryHelper builds the queries, DataAccessHelper.SelectInto loads the rows into the base table,
 * and each row is wrapped in a CustomerDemographicsItem whose constructor already lists itself in
 * this collection. Add merges new items into this DataSet and raises ItemAdded. Removing or
 * clearing items also drops their rows, and Save and Delete pass the collection to
 * DataAccessHelper.Save.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;

using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG
{
	
	public class CustomerDemographicsCollection : CollectionBase, IDataCollection
	{
	
		#region Class Private Members

		/// <summary>
		/// Init attaches an empty handler, so Add can call this delegate without a null check.
		/// </summary>
		private ItemAddedDelegate m_ItemAdded;
		private DataSet m_DataSet;
		private DataTable m_BaseTable;
		private IDataItem m_ParentItem;
		private string m_Filter;

		#endregion

		#region Class Constructor(s)

		public CustomerDemographicsCollection()
		{
			Init();
		}

		/// <summary>
		/// Loads a fresh result set into this collection's own DataSet, using the given
		/// collection's query and Filter. The given collection's items are not copied.
		/// </summary>
		public CustomerDemographicsCollection(CustomerDemographicsCollection collection)
		{
			Init();

			if (collection != null)
			{
				string query;
				
				QueryHelper helper = new QueryHelper(collection);
				
				if (collection.Filter == null)
				{
					query = helper.BuildAdHocSelect();
				}
				else
				{
					query = helper.BuildAdHocSelectAll() + " " + collection.Filter;
				}
				
				if (query.Length > 0)
				{
					DataAccessHelper.SelectInto(query, m_BaseTable);

					// This item constructor calls Init, which adds the item to this list directly.
					// Add therefore finds it already present and only returns its index, so the
					// merge and ItemAdded steps in Add do not run for loaded rows.
					for (int i = 0; i < this.BaseTable.Rows.Count; i++)
					{
						Add(new CustomerDemographicsItem(m_BaseTable.Rows[i], this));
					}
				}
			}
		}

		#endregion

		#region Class Public Properties

		public string Filter
		{
			get
			{
				return m_Filter;
			}
			set
			{
				m_Filter = value;
			}
		}

		public CustomerDemographicsItem this[int index]
		{
		    get { return(CustomerDemographicsItem)List[index]; }
		}

		#endregion
		
		#region Class Public Methods
		
		/// <summary>
		/// With the schema from Init, the base table has no parent relations, so the key-copy loop
		/// does nothing. A new item is merged into this DataSet, then listed, then ItemAdded fires.
		/// An item that is already listed only gets its index returned.
		/// </summary>
		public int Add(CustomerDemographicsItem item)
		{
			int index = -1;
			if (List.Contains(item) == false)
			{
				for (int i = 0; i < this.BaseTable.ParentRelations.Count; i++)
				{
					DataRelation relation = this.BaseTable.ParentRelations[i];
					DataTable parentTable = relation.ParentTable;
					if (parentTable.Rows.Count != 1)
						continue;
					for (int ii = 0; ii < parentTable.Rows.Count; ii++)
					{
						DataRow parent = parentTable.Rows[ii];
						for (int iii = 0; iii < relation.ParentColumns.Length; iii++)
						{
							DataColumn parentColumn = relation.ParentColumns[iii];
							DataColumn childColumn = relation.ChildColumns[iii];
							item.DataRow[childColumn.ColumnName] = parent[parentColumn];
						}
					}
				}

				DIALOG.Framework.MergeHelper.Merge(item, this.DataSet);
				index = List.Add(item);
				m_ItemAdded(item);
			}
			else
			{
				index = List.IndexOf(item);
			}

			return(index);
		}

		public bool Contains(CustomerDemographicsItem item)
		{
			return(List.Contains(item));
		}

		public int IndexOf(CustomerDemographicsItem item)
		{
			return(List.IndexOf(item));
		}

		public void Remove(CustomerDemographicsItem item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// The default item constructor gives the item its own new collection and DataSet. The
		/// item's row joins this DataSet only when Add merges it in, and its Collection property
		/// still refers to that separate collection.
		/// </summary>
		public CustomerDemographicsItem NewCustomerDemographicsItem()
		{
			CustomerDemographicsItem item = new CustomerDemographicsItem();

			this.Add(item);

			return item;
		}

		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Every item's row is marked deleted before a single save writes the changes.
		/// </summary>
		public void Delete(bool cascade)
		{
			for (int i = 0; i < Count; i++)
			{
				IDataItem item = this[i];
				item.DataRow.Delete();
			}

			DataAccessHelper.Save(this, cascade);
		}
	
		/// <summary>
		/// OnClear removes the current rows before the query runs. A null Filter uses the ad hoc
		/// select; otherwise the filter text follows the select-all query after a space.
		/// </summary>
		public void Select()
		{
			string query;
				
			QueryHelper helper = new QueryHelper(this);
				
			if (Filter == null)
			{
				query = helper.BuildAdHocSelect();
			}
			else
			{
				query = helper.BuildAdHocSelectAll() + " " + Filter;
			}

			Clear();
				
			if (query.Length > 0)
			{
				DataAccessHelper.SelectInto(query, m_BaseTable);

				for (int i = 0; i < this.BaseTable.Rows.Count; i++)
				{
					Add(new CustomerDemographicsItem(m_BaseTable.Rows[i], this));
				}
			}
		}
	
		/// <summary>
		/// Keeps the existing items and wraps only the rows added by this load, counted from the
		/// row total taken beforehand. Filter is not applied.
		/// </summary>
		public void SelectAll()
		{
			QueryHelper helper = new QueryHelper(this);
			string query = helper.BuildAdHocSelectAll();
				
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(query, m_BaseTable);

			for (int i = rowsBefore; i < m_BaseTable.Rows.Count; i++)
			{
				Add(new CustomerDemographicsItem(m_BaseTable.Rows[i], this));
			}
		}
	
		#endregion

		#region Class Internal Properties

		/// <summary>
		/// The internal setters let another object replace the DataSet and base table after
		/// construction.
		/// </summary>
		internal DataSet DataSet
		{
			get
			{
				return m_DataSet;
			}
			set
			{
				m_DataSet = value;
			}
		}

		internal DataTable BaseTable
		{
			get
			{
				return m_BaseTable;
			}
			set
			{
				m_BaseTable = value;
			}
		}

		internal IList Items
		{
			get
			{
				return List;
			}
		}

		internal IDataItem ParentItem
		{
			get
			{
				return m_ParentItem;
			}
			set
			{
				m_ParentItem = value;
			}
		}
		#endregion

		#region Class Internal Events

		internal event ItemAddedDelegate ItemAdded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_ItemAdded += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_ItemAdded -= value;
			}
		}

		#endregion

		#region Class Event Handler Overrides

		/// <summary>
		/// Called before the item leaves the list. An item deleted through
		/// CustomerDemographicsItem.Delete has a null DataRow and is skipped.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			IDataItem item = (IDataItem)value;
			if (item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>
		/// Called while the items are still in the list, so each item's row can be found and
		/// removed.
		/// </summary>
		protected override void OnClear()
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].DataRow != null)
					this.BaseTable.Rows.Remove(this[i].DataRow);
			}
		}

		#endregion

		#region Class Private Members
	
		/// <summary>
		/// Creates two tables: CustomerDemographics keyed on CustomerTypeID, and
		/// CustomerCustomerDemo keyed on CustomerID plus CustomerTypeID.
		/// </summary>
		private void Init()
		{
			#region CustomerDemographicsTable

			m_DataSet = new DataSet();			
			m_DataSet.Tables.Add("CustomerDemographics");
			m_BaseTable = m_DataSet.Tables["CustomerDemographics"];
			
			ArrayList primaryKeyColumns = new ArrayList();
			DataColumn[] primaryKeys;

			DataColumn CustomerTypeIDColumn = new DataColumn();
			CustomerTypeIDColumn.ColumnName = "CustomerTypeID";
			CustomerTypeIDColumn.DataType = typeof(string);
			CustomerTypeIDColumn.Unique = true;
			CustomerTypeIDColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerTypeIDColumn);
			m_DataSet.Tables["CustomerDemographics"].Columns.Add(CustomerTypeIDColumn);

			DataColumn CustomerDesc = new DataColumn();
			CustomerDesc.ColumnName = "CustomerDesc";
			CustomerDesc.DataType = typeof(string);
			m_DataSet.Tables["CustomerDemographics"].Columns.Add(CustomerDesc);
			

			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			
			m_DataSet.Tables["CustomerDemographics"].PrimaryKey = primaryKeys;

			#endregion

			#region CustomerCustomerDemoTable

			m_DataSet.Tables.Add("CustomerCustomerDemo");

			primaryKeyColumns = new ArrayList();

			DataColumn CustomerIDColumnChildColumn = new DataColumn();
			CustomerIDColumnChildColumn.ColumnName = "CustomerID";
			CustomerIDColumnChildColumn.DataType = typeof(string);
			CustomerIDColumnChildColumn.Unique = true;
			CustomerIDColumnChildColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerIDColumnChildColumn);

			m_DataSet.Tables["CustomerCustomerDemo"].Columns.Add(CustomerIDColumnChildColumn);			

			DataColumn CustomerTypeIDColumnChildColumn = new DataColumn();
			CustomerTypeIDColumnChildColumn.ColumnName = "CustomerTypeID";
			CustomerTypeIDColumnChildColumn.DataType = typeof(string);
			CustomerTypeIDColumnChildColumn.Unique = true;
			CustomerTypeIDColumnChildColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerTypeIDColumnChildColumn);

			m_DataSet.Tables["CustomerCustomerDemo"].Columns.Add(CustomerTypeIDColumnChildColumn);			
						
			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			
			m_DataSet.Tables["CustomerCustomerDemo"].PrimaryKey = primaryKeys;

			#endregion

			// CustomerDemographicsItem.GetDataSet looks up child rows by this relation name, so
			// the two strings must stay equal.
			m_DataSet.Relations.Add(new DataRelation("CustomerDemographicsCustomerTypeIDCustomerCustomerDemoCustomerTypeID", m_DataSet.Tables["CustomerDemographics"].Columns["CustomerTypeID"], m_DataSet.Tables["CustomerCustomerDemo"].Columns["CustomerTypeID"]));

			// Constraints are not checked, so child rows may sit in the DataSet without matching
			// parents.
			m_DataSet.EnforceConstraints = false;

			m_ItemAdded += new ItemAddedDelegate(ItemAddedHandler);
		}

		private void ItemAddedHandler(IDataItem item)
		{
		}

		#endregion

		#region IDataCollection Interface Implementation

		DataSet IDataCollection.DataSet
		{
			get
			{
				return DataSet;
			}
			set
			{
				DataSet = value;
			}
		}

		DataTable IDataCollection.BaseTable
		{
			get
			{
				return BaseTable;
			}
			set
			{
				BaseTable = value;
			}
		}

		IList IDataCollection.Items
		{
			get
			{
				return Items;
			}
		}

		IDataItem IDataCollection.ParentItem
		{
			get
			{
				return ParentItem;
			}
			set
			{
				ParentItem = value;
			}
		}

		#endregion
	}

}
