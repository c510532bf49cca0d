namespace DIALOG
{
	using System;
	using System.Data;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using System.Data.SqlClient;
	using System.Collections;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;

	/// <summary>
	///   A strongly-typed collection of Region objects.  This class inherits from the
	///   base CollectionBase and contains an internal collection of items.
	/// </summary>
	public class RegionCollection : CollectionBase, IDataCollection
	{
		/// <summary>
		///   Constructs a new instance of the region collection.
		/// </summary>
		public RegionCollection()
		{
			// Init builds the Region and Territories tables and their relation, so every
			// collection owns its own DataSet.
			Init();
		}

		/// <summary>
		///   Constructs a new instance of the region collection from an existing one.
		/// </summary>
		/// <param name="collection">The existing collection from which to copy.</param>
		public RegionCollection(RegionCollection collection)
		{
			// The copy does not take over the source's items; it queries the database again with
			// the source's filter and loads the result.
			Init();
			if (collection != null)
			{
				string query;
				QueryHelper helper = new QueryHelper(collection);
				// With a filter set, its text is appended after the select-all query, so it must
				// be text that can follow that query.
				if (collection.Filter == null)
					query = helper.BuildAdHocSelect();
				else
					query = helper.BuildAdHocSelectAll() + " " + collection.Filter;

				// An empty query loads nothing and leaves the collection empty.
				if (query.Length > 0)
				{
					DataAccessHelper.SelectInto(query,m_BaseTable);
					// Each new RegionItem already appends itself to the list in its constructor,
					// so Add only returns its index here: no keys are copied and ItemAdded is not
					// raised for loaded rows.
					for ( int index = 0; index < this.BaseTable.Rows.Count; index++ )
						this.Add(new RegionItem(this.m_BaseTable.Rows[index],this));

				}
			}
		}
		private ItemAddedDelegate			m_ItemAdded;
		private DataSet						m_DataSet;
		private DataTable					m_BaseTable;
		private IDataItem					m_ParentItem;
		private string						m_Filter;

		/// <summary>
		/// Gets/sets the filter for the collection.
		/// </summary>
		public string Filter
		{
			get {return m_Filter;}
			set {m_Filter = value;}
		}
	
		/// <summary>
		///   Gets the RegionItem at the specified index.
		/// </summary>
		/// <param name="index">The item index.</param>
		public RegionItem this[int index]
		{
			get {return ((RegionItem)List[index]);}
			
		}

		/// <summary>
		///   Adds a specified Region to the collection.
		/// </summary>
		/// <param name="item">The Region to add.</param>
		/// <returns>The index of the added Region.</returns>
		public int Add(RegionItem item)
		{
			int index = -1;
			// Adding an item already in the list returns its current index and skips key copying
			// and ItemAdded.
			if (!List.Contains(item)) 
			{
				foreach (DataRelation relation in BaseTable.ParentRelations) 
				{
					DataTable parentTable = relation.ParentTable;
					// Only a parent table holding exactly one row supplies key values; with zero
					// or several rows the parent is ambiguous and is skipped.
					if (parentTable.Rows.Count != 1)
						continue;
					foreach (DataRow parentRow in parentTable.Rows) 
					{
						for(int propertyIndex=0;propertyIndex<relation.ParentColumns.Length;propertyIndex++)
						{
							DataColumn parents = relation.ParentColumns[propertyIndex];
							DataColumn childs  = relation.ChildColumns[propertyIndex];

							// Parent and child columns are paired by position in the relation.
							item.DataRow[childs.ColumnName] = parentRow[parents];
						}
					}
				}

				//set the foreign keys
				MergeHelper.Merge(item, this.DataSet);
				index = List.Add(item);
				// Never null while the handler subscribed in Init stays attached.
				m_ItemAdded(item);
			}
            else
				index = List.IndexOf(item);
			
			return index;
		}

		/// <summary>
		///   Determines whether a specified Region is in the collection.
		/// </summary>
		/// <param name="item">The item to locate.</param>
		public bool Contains(RegionItem item)
		{
			return (List.Contains(item));
		}

		/// <summary>
		///   Gets the index of a specified item.  
		/// </summary>
		/// <param name="item">The item for which to obtain the index.</param>
		/// <returns>The index value or -1 if the item doesn't exist.</returns>
		public int IndexOf(RegionItem item)
		{
			return (List.IndexOf(item));
		}


		/// <summary>
		///   Removes a specified Region from the collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(RegionItem item)
		{
			List.Remove(item);
		}
		
		/// <summary>
		/// Creates a new Region and adds it to the Region collection
		/// </summary>
		public RegionItem NewRegionItem()
		{
			RegionItem item = new RegionItem();
			Add(item);

			return item;
		}

		/// <summary>
		/// Save the current instance and all child instances
		/// </summary>
		/// <param name="cascade">Determines if execution of the delete should result in a cascade delete in the database</param>
		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Deletes all RegionItem instances from the collection
		/// </summary>
		/// <param name="cascade">Determines if execution of the delete should result in a cascade delete in the database</param>
		public void Delete(bool cascade)
		{
			// Rows are only marked deleted here; the items stay in the list until Save writes the
			// deletes.
			for (int index = 0; index < Count; index++)
			{
				IDataItem	item = this[index];
				item.DataRow.Delete();
			}
				
			Save(cascade);
		}

		/// <summary>
		/// Selects the RegionItem instances that match the filter into the collection
		/// </summary>
		public void Select()
		{
			string query;
			QueryHelper helper = new QueryHelper(this);
			if (Filter == null)
				query = helper.BuildAdHocSelect();
			else
				query = helper.BuildAdHocSelectAll() + " " + Filter;

			// Clearing first removes the old items' rows from the table, so the loop below wraps
			// only the newly selected rows.
			this.Clear();

			if (query.Length > 0)
			{
				DataAccessHelper.SelectInto(query,m_BaseTable);
				// As in the copy constructor, the item constructor already lists itself, so Add
				// only returns its index.
				for ( int index = 0; index < this.BaseTable.Rows.Count; index++ )
					this.Add(new RegionItem(this.m_BaseTable.Rows[index],this));

			}
		}

		/// <summary>
		/// Selects all RegionItem instances into a collection
		/// </summary>
		public void SelectAll()
		{
			QueryHelper helper = new QueryHelper(this);
			// Unlike Select, existing items are kept; only rows appended by this load are wrapped,
			// e.g. 3 existing rows and 5 loaded gives indices 3 to 7.
			int rowsBefore = this.m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(helper.BuildAdHocSelectAll(),m_BaseTable);

			for ( int index = rowsBefore; index < this.m_BaseTable.Rows.Count; index++ )
				this.Add(new RegionItem(this.m_BaseTable.Rows[index],this));

		}

		#region IDataCollection Members

		DataSet IDataCollection.DataSet
		{
			get {return (this.DataSet);}
			set {this.DataSet = value;}
		}

		DataTable IDataCollection.BaseTable
		{
			get {return (this.BaseTable);}
			set {this.BaseTable = value;}
		}

		IList IDataCollection.Items
		{
			get {return (this.Items);}
		}

		IDataItem IDataCollection.ParentItem
		{
			get {return this.ParentItem;}
			set {this.ParentItem = value;}
		}

		#endregion

		#region Internal Properties

		internal DataSet	DataSet
		{
			get {return m_DataSet;}
			set {m_DataSet = value;}
		}
		internal event ItemAddedDelegate ItemAdded
		{
			add		{ m_ItemAdded += value; }
			remove	{ m_ItemAdded -= value; }
		}

		internal DataTable BaseTable
		{
			get {return (m_BaseTable);}
			set {m_BaseTable = value;}
		}

		internal IList Items
		{
			get {return List;}
		}

		internal IDataItem ParentItem
		{
			get {return m_ParentItem;}
			set {m_ParentItem = value;}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Removing an item drops its row from the table instead of marking it deleted, so a later
		/// Save sends no delete for it.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			IDataItem dataItem = (IDataItem) value;
			if (dataItem.DataRow != null)
				this.m_BaseTable.Rows.Remove(dataItem.DataRow);
		}

		/// <summary>
		/// Runs before the list is emptied, so the items can still be read here.
		/// </summary>
		protected override void OnClear()
		{
			for(int index = 0; index < Count; index++)
				if (this[index].DataRow != null)
					BaseTable.Rows.Remove(this[index].DataRow);
		}

		#endregion

		#region Private Methods

		private void Init()
		{
			m_DataSet									= new DataSet();
			m_DataSet.Tables.Add("Region");

			m_BaseTable									= m_DataSet.Tables["Region"];
			ArrayList primaryKeyColumns					= new ArrayList();

			DataColumn	_RegionID						= new DataColumn();
			_RegionID.ColumnName						= "RegionID";
			_RegionID.DataType							= typeof(int);
			_RegionID.Unique							= true;
			_RegionID.AllowDBNull						= false;
			primaryKeyColumns.Add(_RegionID);
			m_DataSet.Tables["Region"].Columns.Add(_RegionID);
			DataColumn	_RegionDescription				= new DataColumn();
			_RegionDescription.ColumnName				= "RegionDescription";
			_RegionDescription.DataType					= typeof(string);
			_RegionDescription.AllowDBNull				= false;
			m_DataSet.Tables["Region"].Columns.Add(_RegionDescription);
			
			DataColumn[] primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);

			m_DataSet.Tables["Region"].PrimaryKey = primaryKeys;
			m_DataSet.Tables.Add("Territories");

			primaryKeyColumns							= new ArrayList();

			DataColumn	_TerritoryID					= new DataColumn();
			_TerritoryID.ColumnName						= "TerritoryID";
			_TerritoryID.DataType						= typeof(string);
			_TerritoryID.Unique							= true;
			_TerritoryID.AllowDBNull					= false;
			primaryKeyColumns.Add(_TerritoryID);
			m_DataSet.Tables["Territories"].Columns.Add(_TerritoryID);
			DataColumn	_TerritoryDescription			= new DataColumn();
			_TerritoryDescription.ColumnName			= "TerritoryDescription";
			_TerritoryDescription.DataType				= typeof(string);
			_TerritoryDescription.AllowDBNull			= false;
			m_DataSet.Tables["Territories"].Columns.Add(_TerritoryDescription);
			DataColumn	_RegionIDTerritories			= new DataColumn();
			_RegionIDTerritories.ColumnName				= "RegionID";
			_RegionIDTerritories.DataType				= typeof(int);
			_RegionIDTerritories.AllowDBNull			= false;
			m_DataSet.Tables["Territories"].Columns.Add(_RegionIDTerritories);
			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			m_DataSet.Tables["Territories"].PrimaryKey = primaryKeys;

			// RegionItem.GetDataSet looks child rows up by this relation name; both must change
			// together.
			this.DataSet.Relations.Add(new DataRelation("RegionRegionIDTerritoriesRegionID",m_DataSet.Tables["Region"].Columns["RegionID"],m_DataSet.Tables["Territories"].Columns["RegionID"]));
			// The unique, key and relation rules are not checked, so rows can be loaded or added
			// in any order, e.g. territories without their region row.
			this.DataSet.EnforceConstraints = false;
			// This empty handler keeps m_ItemAdded non-null for the direct call in Add.
			this.ItemAdded += new ItemAddedDelegate(this.ItemAddedHandler);
		}
		private void ItemAddedHandler(IDataItem item)
		{
		}

		#endregion
	}
}
