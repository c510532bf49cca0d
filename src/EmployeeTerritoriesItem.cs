namespace DIALOG {
	using System;
	using System.Data;
	using System.Collections;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;

	/// <summary>
	///The Employee Territories object.
	/// </summary>
	public class EmployeeTerritoriesItem : DIALOG.Framework.IDataItem {
		/// <summary>
		/// m_Collection owns the DataSet that m_DataRow belongs to. The two lists cache related
		/// objects already fetched for this row.
		/// </summary>
		private EmployeeTerritoriesCollection m_Collection;
		private DataRow m_DataRow;
		private ArrayList m_ActiveCollections;
		private ArrayList m_ActiveParents;

		#region Constructors
		/// <summary>
		/// Each item made this way gets a collection of its own, so its row sits in a separate
		/// DataSet until it is merged elsewhere.
		/// </summary>
		public EmployeeTerritoriesItem() : this(new EmployeeTerritoriesCollection()) {}

		internal EmployeeTerritoriesItem(EmployeeTerritoriesCollection collection) {
			// Construct new row to EmployeeTerritories table
			// Add new row to collection;
			m_Collection = collection;
			// The new row takes the column defaults. Init then puts the item straight into the
			// list, bypassing Add, so no parent key is copied.
			DataRow row = m_Collection.BaseTable.NewRow();

			// Add row
			m_Collection.BaseTable.Rows.Add(row);
			m_DataRow = row;
			Init();
		}
		
		/// <summary>
		/// Runs a query built from the given item's collection and adopts the result only when
		/// exactly one row matches. With none or several, the row and the caches stay null and
		/// IsValid is false.
		/// </summary>
		public EmployeeTerritoriesItem(EmployeeTerritoriesItem item) {
			EmployeeTerritoriesCollection collection = new EmployeeTerritoriesCollection(item.Collection);
			if(collection.Count == 1) {
				m_Collection = collection;
				// The row and cache lists are shared with the found item, not copied.
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}
		
		
		internal EmployeeTerritoriesItem(DataRow employeeterritoriesRow, EmployeeTerritoriesCollection collection) {
			m_Collection = collection;
			m_DataRow = employeeterritoriesRow;
			Init();
		}

		#endregion
		
		#region Methods and Properties
		/// <summary>
		/// The IsValid method returns true if the item was previously
		/// selected, false if it was a newly created item or has
		/// been deleted.
		/// </summary>
		public bool IsValid {
			get {
				// True whenever a row is attached, newly created items included. Only Delete or a
				// failed query leaves it false.
				return m_DataRow == null ? false : true;
			}
		}

		public int EmployeeID {
			get {
				// Unboxing DBNull throws InvalidCastException; check EmployeeIDIsNull first.
				return (System.Int32)m_DataRow["EmployeeID"];
			}
			set {
				m_DataRow["EmployeeID"] = value;
			}
		}

		public string TerritoryID {
			get {
				return (System.String)m_DataRow["TerritoryID"];
			}
			set {
				// Perform CHAR length check
    			if (value.Length > 20)
					throw new DataException("The maximum length for TerritoryID cannot exceed 20.");
				// A null value throws at the length check before the row is written.
				m_DataRow["TerritoryID"] = value;
			}
		}


		public EmployeesItem EmployeesItem {
			get {
				EmployeesItem item = null;
				// Determine if there is a current active parent
				for(int i = 0; i < m_ActiveParents.Count; i++) {
					// Matches the exact type only. A cached parent is returned as is, without
					// rechecking this row's foreign key.
					if(m_ActiveParents[i].GetType() == typeof(EmployeesItem)) {
						item = (EmployeesItem)m_ActiveParents[i];
						break;
					}
				}

				// If there is no current active parent, then get it
				if(item == null) {
					item = new EmployeesItem();
					DataRelation relation = m_Collection.DataSet.Relations["EmployeesEmployeeIDEmployeeTerritoriesEmployeeID"];
					DataRow parentRow = m_DataRow.GetParentRow(relation);
					// Check if this item does have a foreign key relationship
					if(parentRow == null) {
					 // If no relationship is found, then look up the parent by the foreign key values
						for(int i = 0; i < relation.ParentColumns.Length; i++) {
							// The placeholder's key is filled from this row's foreign key and used
							// as the query. If exactly one Employees row matches, it replaces the
							// placeholder; otherwise the placeholder itself is merged.
							item.DataRow[relation.ParentColumns[i].ColumnName] = m_DataRow[relation.ChildColumns[i].ColumnName];
						}
						EmployeesItem found = new EmployeesItem(item);
						if(found.IsValid) {
							item = found;
						}
						MergeHelper.Merge(item, m_Collection.DataSet);
								
						for(int i = 0; i < relation.ChildColumns.Length; i++) {
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							// Copies the merged parent's key back into this row's foreign key.
							m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else {
						// The placeholder row is dropped from its own table, and the parent row
						// already in this DataSet is used instead.
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					
					}
					item.Collection.DataSet = m_Collection.DataSet;
					if(m_ActiveParents.IndexOf(item) < 0) {
					m_ActiveParents.Add(item);
					}
				}
				return item;
			}
			set {
				if(value == null) {
					throw new Exception("Can not assign EmployeesItem to null.");
				}
				else {
					EmployeesItem item = value;					
					// Remove old relationship
					for(int i = 0; i < m_ActiveParents.Count; i++) {
						if(m_ActiveParents[i].GetType() == item.GetType()) {
							// Only the first cached parent of this type is replaced. This setter
							// writes no key column itself.
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					
					item.EmployeeTerritoriesCollection.Add(this);
					if(m_ActiveParents.IndexOf(item) < 0) {
						m_ActiveParents.Add(item);
					}
				}
			}
		}

		public TerritoriesItem TerritoriesItem {
			get {
				TerritoriesItem item = null;
				// Determine if there is a current active parent
				for(int i = 0; i < m_ActiveParents.Count; i++) {
					if(m_ActiveParents[i].GetType() == typeof(TerritoriesItem)) {
						item = (TerritoriesItem)m_ActiveParents[i];
						break;
					}
				}

				// If there is no current active parent, then get it
				if(item == null) {
					item = new TerritoriesItem();
					DataRelation relation = m_Collection.DataSet.Relations["TerritoriesTerritoryIDEmployeeTerritoriesTerritoryID"];
					DataRow parentRow = m_DataRow.GetParentRow(relation);
					// Check if this item does have a foreign key relationship
					if(parentRow == null) {
					 // If no relationship is found, then look up the parent by the foreign key values
						for(int i = 0; i < relation.ParentColumns.Length; i++) {
							item.DataRow[relation.ParentColumns[i].ColumnName] = m_DataRow[relation.ChildColumns[i].ColumnName];
						}
						TerritoriesItem found = new TerritoriesItem(item);
						if(found.IsValid) {
							item = found;
						}
						MergeHelper.Merge(item, m_Collection.DataSet);
								
						for(int i = 0; i < relation.ChildColumns.Length; i++) {
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else {
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					
					}
					item.Collection.DataSet = m_Collection.DataSet;
					if(m_ActiveParents.IndexOf(item) < 0) {
					m_ActiveParents.Add(item);
					}
				}
				return item;
			}
			set {
				if(value == null) {
					throw new Exception("Can not assign TerritoriesItem to null.");
				}
				else {
					TerritoriesItem item = value;					
					// Remove old relationship
					for(int i = 0; i < m_ActiveParents.Count; i++) {
						if(m_ActiveParents[i].GetType() == item.GetType()) {
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					
					item.EmployeeTerritoriesCollection.Add(this);
					if(m_ActiveParents.IndexOf(item) < 0) {
						m_ActiveParents.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// The Filter is used in Select and SelectAll statements.  All filter text
		/// is placed after the WHERE clause.
		/// </summary>
		public string Filter {
			// The filter lives on the collection, so every item sharing that collection shares one
			// filter.
			get {
				return m_Collection.Filter;
			}
			set {
				m_Collection.Filter = value;
			}
		}

		public bool EmployeeIDIsNull() {
			return m_DataRow.IsNull("EmployeeID");
		}
		public bool TerritoryIDIsNull() {
			return m_DataRow.IsNull("TerritoryID");
		}
		/// <summary>
		/// Save performs an atomic save that saves the EmployeeTerritories item
		/// to the underlying data source.
		/// </summary>
		public void Save(bool cascade) {
			DataAccessHelper.Save(this, cascade);
		}
		/// <summary>
		/// The Delete method will atomically delete the item from the
		/// underlying data source.
		/// </summary>
		public void Delete(bool cascade) {
			// Save receives the item while it still holds the deleted row. Only afterwards is the
			// row dropped, leaving IsValid false and field access failing.
			m_DataRow.Delete();
			
		 	DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}

		/// <summary>
		/// The Select method populates the EmployeeTerritory item using a query created by 
		/// matching all non NULL values to the corresponding properties in the
		/// collection. NULL values are used as wildcard characters. Property 
		/// values of true for string properties are only matched against the
		/// beginning of that field.
		/// </summary>
		public void Select()
		{
		
		
			EmployeeTerritoriesItem copy = new EmployeeTerritoriesItem(this);
		
			if(!copy.IsValid)
				throw new Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			// Cached parents and collections belong to the old row, so they are dropped before the
			// row is replaced.
			ActiveParents.Clear();
			ActiveCollections.Clear();
			// The old row leaves the table before the fetched copy is merged in; m_DataRow then
			// points at the row Merge returns.
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = MergeHelper.Merge(copy, m_Collection.DataSet);
		
		}

		#endregion

		#region Internal Methods and Properties
		internal EmployeeTerritoriesCollection Collection {
			get {
				return m_Collection;
			}
		}
		/// <summary>
		///Access the underlying DataRow
		/// </summary>
		internal DataRow DataRow {
			get {
				return m_DataRow;
			}
			set {
				m_DataRow = value;
			}
		}
		/// <summary>
		///Access to the cached collections for this item.
		/// </summary>
		internal ArrayList ActiveCollections {
			get {
				return m_ActiveCollections;
			}
		}
		/// <summary>
		///Access to the cached parents for this item.
		/// </summary>
		internal ArrayList ActiveParents {
			get {
				return m_ActiveParents;
			}
		}
		/// <summary>
		/// Convenience Property
		/// </summary>
		internal int Index {
			get {
				return m_Collection.IndexOf(this);
			}
		}
		/// <summary>
		/// This method creates a standalone dataset for the item.
		/// </summary>
		internal DataSet GetDataSet() {
			// Clone copies the schema without rows, so the result holds only this row.
			DataSet dsTemp = m_Collection.DataSet.Clone();
			dsTemp.Tables["EmployeeTerritories"].ImportRow(m_DataRow);
			return dsTemp;
		}
		private void Init() {
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();
			// Adds to the list directly, bypassing Add, so no keys are copied, nothing is merged
			// and ItemAdded is not raised.
			m_Collection.Items.Add(this);
		}
		private void CollectionItemAdded(DIALOG.Framework.IDataItem item) {
			if(item.ActiveParents.IndexOf(this) < 0) {
				item.ActiveParents.Add(this);
			}
		}
		#endregion

		#region IDataItem Members

		IDataCollection DIALOG.Framework.IDataItem.Collection {
			get {
				return this.Collection;
			}
		}

		DataRow DIALOG.Framework.IDataItem.DataRow {
			get {
				return this.DataRow;
			}
			set {
				this.DataRow = value;
			}
		}

		ArrayList DIALOG.Framework.IDataItem.ActiveCollections {
			get {
				return this.ActiveCollections;
			}
		}

		ArrayList DIALOG.Framework.IDataItem.ActiveParents {
			get {
				return this.ActiveParents;
			}
		}

		#endregion
	}
}
