/*
 * Holds CustomerCustomerDemo items over a DataSet built in Init, whose base table is
 * CustomerCustomerDemo and whose Customers and CustomerDemographics tables are linked to it as
 * parents through two relations. Select, SelectAll and the copy constructor build a query with
 * QueryHelper, load the rows into the base table through DataAccessHelper.SelectInto and wrap each
 * loaded row in an item. Add copies key values from any parent table that holds exactly one row
 * into the new item, merges the item into this DataSet and then raises ItemAdded. Removing or
 * clearing items also drops their rows from the base table, and Save and Delete hand the whole
 * collection to DataAccessHelper.Save.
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
	
	public class CustomerCustomerDemoCollection : CollectionBase, IDataCollection
	{
	
		#region Class Private Members

		/// <summary>
		/// Add invokes this for each newly listed item. Init subscribes ItemAddedHandler, which
		/// does nothing, so Add can invoke the delegate without a null check.
		/// </summary>
		private ItemAddedDelegate m_ItemAdded;
		/// <summary>
		/// Init builds this schema. The internal setters let another object swap in a shared
		/// DataSet and its matching table after loading.
		/// </summary>
		private DataSet m_DataSet;
		private DataTable m_BaseTable;
		private IDataItem m_ParentItem;
		/// <summary>
		/// When this is not null, Select appends it after the select-all query instead of using the
		/// plain ad hoc select.
		/// </summary>
		private string m_Filter;

		#endregion

		#region Class Constructor(s)

		public CustomerCustomerDemoCollection()
		{
			Init();
		}

		/// <summary>
		/// Items are not copied from the given collection. A fresh query is built from that
		/// collection and its Filter, and the results load into this collection's own new DataSet.
		/// A null argument leaves the collection empty.
		/// </summary>
		public CustomerCustomerDemoCollection(CustomerCustomerDemoCollection collection)
		{
			Init();

			if (collection != null)
			{
				string query;
				
				QueryHelper helper = new QueryHelper(collection);
				
				// A null Filter uses the helper's plain ad hoc select. Otherwise the filter text
				// follows the select-all query after a single space, so Filter has to be text that
				// can follow that query.
				if (collection.Filter == null)
				{
					query = helper.BuildAdHocSelect();
				}
				else
				{
					query = helper.BuildAdHocSelectAll() + " " + collection.Filter;
				}
				
				// An empty query skips loading, and the collection stays empty.
				if (query.Length > 0)
				{
					DataAccessHelper.SelectInto(query, m_BaseTable);

					// If the item constructor has already put the item in the list, Add only
					// returns its existing index rather than adding it twice.
					for (int i = 0; i < this.BaseTable.Rows.Count; i++)
					{
						Add(new CustomerCustomerDemoItem(m_BaseTable.Rows[i], this));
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

		/// <summary>
		/// The indexer only casts the stored object. Entries placed through Items are not type
		/// checked here.
		/// </summary>
		public CustomerCustomerDemoItem this[int index]
		{
		    get { return(CustomerCustomerDemoItem)List[index]; }
		}

		#endregion
		
		#region Class Public Methods
		
		/// <summary>
		/// If the item is already listed, Add returns its existing index and leaves its row alone.
		/// Otherwise it walks every parent relation of the base table, and for each parent table
		/// with exactly one row it copies the parent key values into the item's matching child
		/// columns. For example, a single loaded Customers row gives its CustomerID to the new
		/// item. MergeHelper then merges the item into this DataSet before it is listed, and
		/// ItemAdded fires last.
		/// </summary>
		public int Add(CustomerCustomerDemoItem item)
		{
			int index = -1;
			if (List.Contains(item) == false)
			{
				for (int i = 0; i < this.BaseTable.ParentRelations.Count; i++)
				{
					DataRelation relation = this.BaseTable.ParentRelations[i];
					DataTable parentTable = relation.ParentTable;
					// Parent tables with zero rows or several rows are skipped because no single
					// parent can be chosen, so the inner loop below runs once.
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

		public bool Contains(CustomerCustomerDemoItem item)
		{
			return(List.Contains(item));
		}

		public int IndexOf(CustomerCustomerDemoItem item)
		{
			return(List.IndexOf(item));
		}

		public void Remove(CustomerCustomerDemoItem item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Because the new item goes through Add, it picks up keys from single-row parent tables
		/// and is merged into this DataSet.
		/// </summary>
		public CustomerCustomerDemoItem NewCustomerCustomerDemoItem()
		{
			CustomerCustomerDemoItem item = new CustomerCustomerDemoItem();

			this.Add(item);

			return item;
		}

		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Marks every listed item's row as deleted, then saves once so the deletions reach the
		/// store. The cascade flag passes straight to DataAccessHelper.Save.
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
		/// Replaces the contents of the collection, so afterwards every row in the base table is
		/// wrapped by an item.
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

			// Clear runs OnClear, which removes the current items' rows from the base table. It
			// happens before the query, so a failing query still leaves the collection empty.
			Clear();
				
			if (query.Length > 0)
			{
				DataAccessHelper.SelectInto(query, m_BaseTable);

				for (int i = 0; i < this.BaseTable.Rows.Count; i++)
				{
					Add(new CustomerCustomerDemoItem(m_BaseTable.Rows[i], this));
				}
			}
		}
	
		/// <summary>
		/// Appends instead of replacing: existing items stay, and only rows past the count taken
		/// before the load are wrapped. For example, with 3 rows before and 7 after, rows 3 to 6
		/// become new items. Filter is not applied here.
		/// </summary>
		public void SelectAll()
		{
			QueryHelper helper = new QueryHelper(this);
			string query = helper.BuildAdHocSelectAll();
				
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(query, m_BaseTable);

			for (int i = rowsBefore; i < m_BaseTable.Rows.Count; i++)
			{
				Add(new CustomerCustomerDemoItem(m_BaseTable.Rows[i], this));
			}
		}
	
		#endregion

		#region Class Internal Properties

		/// <summary>
		/// This setter lets a parent item point the collection at its own DataSet, so parent and
		/// children share one DataSet.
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

		/// <summary>
		/// Returns the raw list. Adding through it bypasses Add, so no key copying, merging or
		/// ItemAdded happens.
		/// </summary>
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

		/// <summary>
		/// The Synchronized accessors lock on this instance while they change the delegate chain.
		/// </summary>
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
		/// Runs before CollectionBase takes the item out of the list, and drops the item's row from
		/// the base table. An item whose DataRow is null is skipped.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			IDataItem item = (IDataItem)value;
			if (item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>
		/// Runs before the list is emptied, so the items are still reachable here and their rows
		/// can be removed from the base table.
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
		/// Builds the in-memory schema: the CustomerCustomerDemo base table keyed on CustomerID and
		/// CustomerTypeID together, a Customers table keyed on CustomerID, and a
		/// CustomerDemographics table keyed on CustomerTypeID.
		/// </summary>
		private void Init()
		{
			#region CustomerCustomerDemoTable

			m_DataSet = new DataSet();			
			m_DataSet.Tables.Add("CustomerCustomerDemo");
			m_BaseTable = m_DataSet.Tables["CustomerCustomerDemo"];
			
			ArrayList primaryKeyColumns = new ArrayList();
			DataColumn[] primaryKeys;

			DataColumn CustomerIDColumn = new DataColumn();
			CustomerIDColumn.ColumnName = "CustomerID";
			CustomerIDColumn.DataType = typeof(string);
			CustomerIDColumn.Unique = true;
			CustomerIDColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerIDColumn);
			m_DataSet.Tables["CustomerCustomerDemo"].Columns.Add(CustomerIDColumn);

			DataColumn CustomerTypeIDColumn = new DataColumn();
			CustomerTypeIDColumn.ColumnName = "CustomerTypeID";
			CustomerTypeIDColumn.DataType = typeof(string);
			CustomerTypeIDColumn.Unique = true;
			CustomerTypeIDColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerTypeIDColumn);
			m_DataSet.Tables["CustomerCustomerDemo"].Columns.Add(CustomerTypeIDColumn);
			

			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			
			m_DataSet.Tables["CustomerCustomerDemo"].PrimaryKey = primaryKeys;

			#endregion

			#region CustomersTable

			m_DataSet.Tables.Add("Customers");

			primaryKeyColumns = new ArrayList();

			DataColumn CustomerIDColumnParentColumn = new DataColumn();
			CustomerIDColumnParentColumn.ColumnName = "CustomerID";
			CustomerIDColumnParentColumn.DataType = typeof(string);
			CustomerIDColumnParentColumn.Unique = true;
			CustomerIDColumnParentColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerIDColumnParentColumn);

			m_DataSet.Tables["Customers"].Columns.Add(CustomerIDColumnParentColumn);			
			

			DataColumn CompanyName = new DataColumn();
			CompanyName.ColumnName = "CompanyName";
			CompanyName.DataType = typeof(string);
			CompanyName.AllowDBNull = false;
			m_DataSet.Tables["Customers"].Columns.Add(CompanyName);			

			DataColumn ContactName = new DataColumn();
			ContactName.ColumnName = "ContactName";
			ContactName.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(ContactName);			

			DataColumn ContactTitle = new DataColumn();
			ContactTitle.ColumnName = "ContactTitle";
			ContactTitle.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(ContactTitle);			

			DataColumn Address = new DataColumn();
			Address.ColumnName = "Address";
			Address.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(Address);			

			DataColumn City = new DataColumn();
			City.ColumnName = "City";
			City.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(City);			

			DataColumn Region = new DataColumn();
			Region.ColumnName = "Region";
			Region.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(Region);			

			DataColumn PostalCode = new DataColumn();
			PostalCode.ColumnName = "PostalCode";
			PostalCode.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(PostalCode);			

			DataColumn Country = new DataColumn();
			Country.ColumnName = "Country";
			Country.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(Country);			

			DataColumn Phone = new DataColumn();
			Phone.ColumnName = "Phone";
			Phone.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(Phone);			

			DataColumn Fax = new DataColumn();
			Fax.ColumnName = "Fax";
			Fax.DataType = typeof(string);
			m_DataSet.Tables["Customers"].Columns.Add(Fax);			
						
			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			
			m_DataSet.Tables["Customers"].PrimaryKey = primaryKeys;

			#endregion

			#region CustomerDemographicsTable

			m_DataSet.Tables.Add("CustomerDemographics");

			primaryKeyColumns = new ArrayList();

			DataColumn CustomerTypeIDColumnParentColumn = new DataColumn();
			CustomerTypeIDColumnParentColumn.ColumnName = "CustomerTypeID";
			CustomerTypeIDColumnParentColumn.DataType = typeof(string);
			CustomerTypeIDColumnParentColumn.Unique = true;
			CustomerTypeIDColumnParentColumn.AllowDBNull = false;
			primaryKeyColumns.Add(CustomerTypeIDColumnParentColumn);

			m_DataSet.Tables["CustomerDemographics"].Columns.Add(CustomerTypeIDColumnParentColumn);			
			

			DataColumn CustomerDesc = new DataColumn();
			CustomerDesc.ColumnName = "CustomerDesc";
			CustomerDesc.DataType = typeof(string);
			m_DataSet.Tables["CustomerDemographics"].Columns.Add(CustomerDesc);			
						
			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			
			m_DataSet.Tables["CustomerDemographics"].PrimaryKey = primaryKeys;

			#endregion

			// Each relation links a parent key column to the child column of the same name. Add
			// walks these relations to copy parent keys into new items.
			m_DataSet.Relations.Add(new DataRelation("CustomersCustomerIDCustomerCustomerDemoCustomerID", m_DataSet.Tables["Customers"].Columns["CustomerID"], m_DataSet.Tables["CustomerCustomerDemo"].Columns["CustomerID"]));
			m_DataSet.Relations.Add(new DataRelation("CustomerDemographicsCustomerTypeIDCustomerCustomerDemoCustomerTypeID", m_DataSet.Tables["CustomerDemographics"].Columns["CustomerTypeID"], m_DataSet.Tables["CustomerCustomerDemo"].Columns["CustomerTypeID"]));

			// With constraints off, rows can be loaded into the base table without their parent
			// rows, and the key and relation constraints are not checked.
			m_DataSet.EnforceConstraints = false;

			// Gives m_ItemAdded a target before any Add runs.
			m_ItemAdded += new ItemAddedDelegate(ItemAddedHandler);
		}

		private void ItemAddedHandler(IDataItem item)
		{
		}

		#endregion

		#region IDataCollection Interface Implementation

		/// <summary>
		/// These explicit interface members forward to the internal properties, so helpers working
		/// through IDataCollection can read and replace the DataSet and table.
		/// </summary>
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
