namespace DIALOG
{
	using System;
	using System.Data;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using System.Collections;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;


	/// <summary>
	///   A strongly-typed item that represents a row in the Region collection.
	/// </summary>
	public class RegionItem : IDataItem
	{
		private  RegionCollection	m_Collection;
		private  DataRow	        m_DataRow;
		private	 ArrayList	        m_ActiveCollections;
		private	 ArrayList	        m_ActiveParents;
		

		/// <summary>
		///   Constructs a new region item.
		/// </summary>
		public RegionItem()
			: this(new RegionCollection())
		{
		}

		/// <summary>
		///   Constructs a new region item and assigns it to an existing region collection.
		/// </summary>
		/// <param name="collection">The collection to which this region item should be added.</param>
		internal RegionItem(RegionCollection collection)
		{
			m_Collection		= collection;
			// The new row joins the table at once, before any column is set, so RegionID and
			// RegionDescription start out null.
			DataRow	row 		= m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(row);
			m_DataRow			= row;

			// Init appends this item to the collection's list directly, bypassing Add.
			Init();
		}

		/// <summary>
		///   Constructs a new region item from the specified region item.
		/// </summary>
		/// <param name="item">The region item from which to create the new region item.</param>
		public RegionItem(RegionItem item)
		{
			// The lookup queries the database with the given item's filter; only a single match is
			// taken over. Otherwise the row and both lists stay null and IsValid is false.
			RegionCollection collection = new RegionCollection(item.Collection);
			if (collection.Count == 1)
			{
				m_Collection		= collection;
				// The lists are shared with the looked-up item, not copied.
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents		= m_Collection[0].ActiveParents;
				m_DataRow			= m_Collection[0].DataRow;
			}
		}

		/// <summary>
		///   Constructs a new region item from an existing row.
		/// </summary>
		/// <param name="regionRow">The row from which to create the new region item.</param>
		/// <param name="collection">The collection to which this region item should be added.</param>
		internal RegionItem(DataRow regionRow, RegionCollection collection)
		{
			m_Collection	= collection;
			m_DataRow		= regionRow;

			Init();
		}
		/// <summary>
		///   Indicates whether or not the RegionItem is valid.
		/// </summary>
		public bool IsValid
		{
			get {return (m_DataRow != null);}
		}

		/// <summary>
		/// The strongly-typed RegionItem reference to the RegionID column.
		/// </summary>
		public int RegionID
		{
			// Casting a null column value throws; check RegionIDIsNull first.
			get {return ((int)m_DataRow["RegionID"]);}
			set {m_DataRow["RegionID"] = value;}
		}

		/// <summary>
		/// The strongly-typed RegionItem reference to the RegionDescription column.
		/// </summary>
		public string RegionDescription
		{
			// As with RegionID, a null value throws here; check RegionDescriptionIsNull.
			get {return ((string)m_DataRow["RegionDescription"]);}
			set	
			{
				// A null value throws here on Length; exactly 50 characters is still accepted.
				if (value.Length > 50)
					throw new DataException("The maximum length for RegionDescription cannot exceed 50.");

				m_DataRow["RegionDescription"] = value;
			}
		}

		/// <summary>
		/// The TerritoriesCollection associated with this RegionItem.
		/// </summary>
		public TerritoriesCollection TerritoriesCollection
		{
			get 
			{
				TerritoriesCollection collection = null;

				// The child collection is built once per item and then reused from the active
				// list.
				for (int index = 0; index < m_ActiveCollections.Count; index++)
				{
					if (m_ActiveCollections[index].GetType() == typeof(TerritoriesCollection))
					{
						collection = (TerritoriesCollection) m_ActiveCollections[index];
						break;
					}
				}
				if (collection == null)
				{
					// The new item's row takes this region's key values, so the territories
					// collection built from its collection is tied to this region.
					TerritoriesItem item = new TerritoriesItem();
					for (int childIndex=0; childIndex < item.Collection.BaseTable.ParentRelations.Count; childIndex++) 
					{
						DataRelation relation = item.Collection.BaseTable.ParentRelations[childIndex];
						// Relations are matched by parent table name, "Region".
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName) 
						{
							for (int index=0; index < relation.ChildColumns.Length; index++)
							{
								DataColumn pColumn  = relation.ParentColumns[index];
								DataColumn cColumn	= relation.ChildColumns[index];

								item.DataRow[cColumn] = this.DataRow[pColumn.ColumnName];
							}
						}
					}
					collection = new TerritoriesCollection(item.Collection);

					//set the foreign keys
					for (int index=0; index < collection.Items.Count; index++) 
						MergeHelper.Merge(collection[index], m_Collection.DataSet);

					// The child collection is rebound to this item's DataSet, so its rows sit next
					// to the region row and the relation links them.
					collection.BaseTable	= m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet	= this.m_Collection.DataSet;

					// Items added to the child collection later record this region as an active
					// parent.
					collection.ItemAdded	+= new ItemAddedDelegate(this.CollectionItemAdded);
				
					m_ActiveCollections.Add(collection);
				}
				
				return collection;
			}
		}


		/// <summary>
		/// Gets/sets the filter for the collection's item.
		/// </summary>
		public string Filter
		{
			get {return m_Collection.Filter;}
			set {m_Collection.Filter = value;}
		}

		/// <summary>
		///   Indicates whether or not the underlying RegionID property contains null.
		/// </summary>
		public bool RegionIDIsNull()
		{
			return (m_DataRow.IsNull("RegionID"));
		}

		/// <summary>
		///   Indicates whether or not the underlying RegionDescription property contains null.
		/// </summary>
		public bool RegionDescriptionIsNull()
		{
			return (m_DataRow.IsNull("RegionDescription"));
		}

		/// <summary>
		///   Save the region item.
		/// </summary>
		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Delete this instance.
		/// </summary>
		/// <param name="cascade">Determines if execution of the delete should result in a cascade delete in the database and what child items should be updated</param>
		public void Delete(bool cascade)
		{
			// After the delete is saved the row is dropped, IsValid turns false and any column
			// access fails.
			this.DataRow.Delete();
			Save(cascade);
			this.m_DataRow = null;
		}

		/// <summary>
		/// Selects one and only one RegionItem that corresponds with the values of the added parameters
		/// </summary>
		public void Select()
		{
			// Throws unless exactly one row matches the filter.
			RegionItem item = new RegionItem(this);
			
			if (!item.IsValid)
				throw new Exception("A single " + GetType().Name + " was not found that matched the search criteria.");
			// Cached children and parents belong to the old row and are discarded.
			this.ActiveParents.Clear();
			this.ActiveCollections.Clear();
			// The old row is removed before the found row is merged in, so the set never holds
			// both.
			this.DataRow.Table.Rows.Remove(this.DataRow);
			this.DataRow = MergeHelper.Merge(item, m_Collection.DataSet);
		}

		#region IDataItem Members

		DataRow IDataItem.DataRow 					{get {return this.DataRow;} set {this.DataRow = value;}}
		IDataCollection IDataItem.Collection 		{get {return this.Collection;}}
		ArrayList		IDataItem.ActiveCollections	{get {return this.ActiveCollections;}}
		ArrayList		IDataItem.ActiveParents		{get {return this.ActiveParents;}}
		

		#endregion

		#region Internal Properties

		/// <summary>
		///   The collection to which this region item belongs.
		/// </summary>
		internal RegionCollection Collection
		{
			get {return (m_Collection);}
		}

		/// <summary>
		///   The underlying row for this region item.
		/// </summary>
		internal DataRow DataRow
		{
			get {return (m_DataRow);}
			set { m_DataRow = value;}
		}

		internal ArrayList ActiveCollections
		{
			get {return (this.m_ActiveCollections);}
		}

		internal ArrayList ActiveParents
		{
			get {return (this.m_ActiveParents);}
		}

		internal int Index
		{
			get {return (this.m_Collection.IndexOf(this));}
		}
		#endregion

		#region Internal Methods

		internal DataSet GetDataSet()
		{
			// Clone copies the schema and relation only; the rows are imported below.
			DataSet dataSet = this.m_Collection.DataSet.Clone();  // clones 

			// import row data
				dataSet.Tables["Region"]					.ImportRow(this.m_DataRow);
			// Only territory rows in this item's own DataSet and linked through the relation are
			// found.
			DataRow[] TerritoriesRows = m_DataRow.GetChildRows("RegionRegionIDTerritoriesRegionID");
			for (int index = 0; index < TerritoriesRows.Length; index++)
				dataSet.Tables["Territories"]				.ImportRow(TerritoriesRows[index]);

			return dataSet;
		}
		#endregion

		#region Private Methods

		private void Init()
		{
			m_ActiveCollections	= new ArrayList();
			m_ActiveParents		= new ArrayList();

			this.m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(IDataItem item)
		{
			// The same parent is never registered twice.
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}
		#endregion
	} 
}
