/*
 * Wraps the rows of an Employees table in a private DataSet as a typed list of EmployeesItem
 * objects and loads, saves and deletes them through the framework helpers. Init builds that set
 * with Employees as the base table, Orders and EmployeeTerritories as child tables, and a self
 * relation from EmployeeID to ReportsTo. The constructors, Select and SelectAll fill the base
 * table from a QueryHelper query and wrap each row. OnRemove and OnClear take rows out of the
 * table as their items leave the list. Add copies keys from single-row parent tables other than
 * Employees itself into a new item, merges it into the set and raises ItemAdded.
 */
namespace DIALOG {
	using System;
	using System.Data;
	using System.Collections;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;

	/// <summary>
	///The Employees Collection object.
	/// </summary>
	public class EmployeesCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection {
		/// <summary>
		/// This is the backing delegate for ItemAdded. Init gives it an empty handler, so Add can
		/// invoke it without a null check.
		/// </summary>
		private event ItemAddedDelegate m_ItemAdded;
		private DataSet m_DataSet;
		private DataTable m_BaseTable;
		// Active parent
		private IDataItem m_ParentItem;

		/// <summary>
		/// Null means query by example. A non-null value makes Select and the copy constructor use
		/// the full select followed by one space and this text.
		/// </summary>
		private string m_Filter;
		
		#region Constructors
		public EmployeesCollection() {
			Init();
		}

		/// <summary>
		/// Fills a new, separate set with the rows that match the given collection's query. A null
		/// argument yields an empty collection.
		/// </summary>
		public EmployeesCollection(EmployeesCollection collection) {
			Init();
			if(collection != null) {
				string query;
				QueryHelper queryHelper = new QueryHelper(collection);
				if(collection.Filter == null) {
					query = queryHelper.BuildAdHocSelect();
				}
				else {
					query = queryHelper.BuildAdHocSelectAll() + " " + collection.Filter;
				}
				// When the query builder returns an empty string, nothing is fetched.
				if(query.Length > 0) {
					DataAccessHelper.SelectInto(query, m_BaseTable);
					// The table was created by Init just above, so every row in it came from this
					// query.
					for(int rowIndex = 0; rowIndex < BaseTable.Rows.Count; rowIndex++) {
						Add(new EmployeesItem(m_BaseTable.Rows[rowIndex], this));
					}
				}
			}
		}

		#endregion
		
		#region Methods and Properties
		/// <summary>
		/// The Filter is used in Select and SelectAll statements.  All filter text
		/// is placed after the WHERE clause.
		/// </summary>
		public string Filter {
			get {
				return m_Filter;
			}
			set {
				m_Filter = value;
			}
		}
		/// <summary>
		/// Casts the list entry. An index outside 0 to Count-1 throws from the underlying list.
		/// </summary>
		public EmployeesItem this[int index] {
			get {
				return (EmployeesItem)base.List[index];
			}
		}

		/// <summary>
		/// Returns the item's position. An item that is already listed is not merged again, and its
		/// existing index is returned.
		/// </summary>
		public int Add(EmployeesItem item) {
			int index = -1;
			// Check for duplicates
			if(!base.List.Contains(item)) {
				/* This will set any parent relations of this item so 
				that the relationship of active data is kept intact. */
				for(int i = 0; i < BaseTable.ParentRelations.Count; i++) {
					DataRelation relation = BaseTable.ParentRelations[i];
					DataTable parentTable = relation.ParentTable;
					// The self relation (ReportsTo) is no parent to copy a key from, nor is a
					// table of several rows, where the last row would win.
					if(parentTable == relation.ChildTable || parentTable.Rows.Count != 1)
						continue;
					// This loop runs once, because the table was just checked to hold exactly one
					// row. Each parent key column is copied into the matching child column of the
					// item's row.
					for(int rowIndex = 0; rowIndex < parentTable.Rows.Count; rowIndex++) {
						DataRow parentRow = parentTable.Rows[rowIndex];
						for(int parentColumnIndex = 0; parentColumnIndex < relation.ParentColumns.Length; parentColumnIndex++) {
							DataColumn parentColumn = relation.ParentColumns[parentColumnIndex];
							DataColumn childColumn = relation.ChildColumns[parentColumnIndex];
							item.DataRow[childColumn.ColumnName] = parentRow[parentColumn];
						}
					}
				}
				// The item is merged into this collection's set before it is listed and before
				// handlers are told.
				MergeHelper.Merge(item, m_DataSet);

				index = base.List.Add(item);
				// Handlers run after the item is in the list, so they can find it by index.
				m_ItemAdded(item);
			}
			else {
				index = base.List.IndexOf(item);
			}
			return index;
		}

		public bool Contains(EmployeesItem item) {
			return base.List.Contains(item);
		}

		public int IndexOf(EmployeesItem item) {
			return base.List.IndexOf(item);
		}

		/// <summary>
		/// Removal goes through OnRemove, which also takes the item's row out of the base table.
		/// </summary>
		public void Remove(EmployeesItem item) {
			base.List.Remove(item);
		}

		/// <summary>
		/// The new item is passed through Add, so it receives single-parent keys and is merged into
		/// this set.
		/// </summary>
		public EmployeesItem NewEmployeesItem() {
			EmployeesItem item = new EmployeesItem();
			Add(item);
			return item;
		}
		
		/// <summary>
		/// Save performs an atomic save that saves the employees collection
		/// to the underlying data source.
		/// </summary>
		public void Save(bool cascade) {
			// Hands the whole collection and the cascade flag to DataAccessHelper in a single
			// call.
			DataAccessHelper.Save(this, cascade);
		}
		/// <summary>
		/// The Delete method will atomically delete all items in the
		/// collection.
		/// </summary>
		public void Delete(bool cascade) {
			// Every listed row is marked deleted first, then one Save call sends the whole
			// collection. The items remain in the list afterwards.
			for(int i = 0; i < base.Count; i++) {
				DIALOG.Framework.IDataItem item = this[i];
				item.DataRow.Delete();
			}
			 
			DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// The Select method populates the collection using a query created by 
		/// matching all non NULL values to the corresponding properties in the
		/// collection. NULL values are used as wildcard characters. Property 
		/// values of true for string properties are only matched against the
		/// beginning of that field.
		/// </summary>
		public void Select() {
			string query;
			QueryHelper queryHelper = new QueryHelper(this);
			if(Filter == null) {
				query = queryHelper.BuildAdHocSelect();
			}
			else {
				query = queryHelper.BuildAdHocSelectAll() + " " + Filter;
			}
			// Clearing runs OnClear, which removes the listed items' rows from the base table
			// before the new query fills it.
			base.Clear();
			// With an empty query, the collection stays empty after the clear.
			if(query.Length > 0) {
				DataAccessHelper.SelectInto(query, m_BaseTable);
				// Wraps every row now in the table, including any row that no item wrapped before
				// the clear.
				for(int rowIndex = 0; rowIndex < BaseTable.Rows.Count; rowIndex++) {
					Add(new EmployeesItem(m_BaseTable.Rows[rowIndex], this));
				}
			}
		}

		/// <summary>
		///The SelectAll method unconditionally populates the collection
		///with the entire contents from the underlying data source.
		/// </summary>
		public void SelectAll() {
			// Unlike Select, this does not clear the collection.
			string query = new QueryHelper(this).BuildAdHocSelectAll();		
			// Only rows at or past this count are wrapped, so rows loaded earlier keep their
			// items. Example: if the table grows from 4 to 10 rows, indexes 4 to 9 become new
			// items.
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(query, m_BaseTable);
			for(int rowIndex = rowsBefore; rowIndex < m_BaseTable.Rows.Count; rowIndex++) {
				Add(new EmployeesItem(m_BaseTable.Rows[rowIndex], this));
			}
		}

		#endregion

		#region Internal Methods and Properties
		internal DataSet DataSet {
			get {
				return m_DataSet;
			}
			// Replacing the set does not change BaseTable, which still points at the table it was
			// set to.
			set {
				m_DataSet = value;
			}
		}

		internal DataTable BaseTable {
			get {
				return m_BaseTable;
			}
			set {
				m_BaseTable = value;
			}
		}
		/// <summary>
		/// Access the items in the collection
		/// </summary>
		internal IList Items {
			// Hands out the raw list. Adding through it skips Add's key copying, merging and
			// ItemAdded, but OnRemove and OnClear still run on removal.
			get {
				return base.List;
			}
		}
		/// <summary>
		/// Access Parent item
		/// </summary>
		internal IDataItem ParentItem {
			get {
				return m_ParentItem;
			}
			set {
				m_ParentItem = value;
			}
		}
		/// <summary>
		/// The ItemAdded delegate informs parent items that an item has
		/// been added to the collection.
		/// </summary>
		internal event ItemAddedDelegate ItemAdded {
			// Subscriptions go straight to the private backing delegate that Add invokes.
			add {
				m_ItemAdded += value;
			}
			remove {
				m_ItemAdded -= value;
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Runs before the list drops the item and keeps the base table and the list matched. An
		/// item whose row is null is skipped.
		/// </summary>
		protected override void OnRemove(int index, object value) {
			DIALOG.Framework.IDataItem item = (DIALOG.Framework.IDataItem)value;
			// Remove DataRow from DataTable
			if(item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}
		protected override void OnClear() {
			// Runs before the list empties, while items can still be read by index. Table rows
			// that no item wraps stay in the table.
			for(int i = 0; i < base.Count; i++) {
				// Remove DataRow from DataTable
				if(this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
			}
		}
		#endregion

		#region Private Methods and Properties
		/// <summary>
		/// Builds the schema by hand. Employees gets an auto-numbered key, Orders gets its own
		/// auto-numbered key and an EmployeeID column, and EmployeeTerritories is keyed on
		/// EmployeeID and TerritoryID.
		/// </summary>
		private void Init() {
			m_DataSet = new DataSet();	
			m_DataSet.Tables.Add("Employees");
			m_BaseTable = m_DataSet.Tables["Employees"];
				
			ArrayList primaryKeyColumns = new ArrayList();
				
			// Construct Schema
			DataColumn column;



			column = new DataColumn();
			column.ColumnName = "EmployeeID";
			column.DataType = typeof(System.Int32);



			// SPECIFICATIONS FOR PRIMARY KEY
			// DataColumn.AutoIncrement = True
			// DataColumn.Unique        = True
			// DataColumn.Nullable      = False
			column.AutoIncrement = true;
			// New employee rows get the keys -1, -2, -3 and so on in turn.
			column.AutoIncrementSeed = -1;
			column.AutoIncrementStep = -1;
			column.Unique = true;
			column.AllowDBNull = false;
			



			// Key columns are gathered here and set as the table's PrimaryKey only after all of
			// its columns exist.
			primaryKeyColumns.Add(column);
			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "LastName";
			column.DataType = typeof(System.String);


			// DataColumn.Nullable = False
			column.AllowDBNull = false;


			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "FirstName";
			column.DataType = typeof(System.String);


			// DataColumn.Nullable = False
			column.AllowDBNull = false;


			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Title";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "TitleOfCourtesy";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "BirthDate";
			column.DataType = typeof(System.DateTime);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "HireDate";
			column.DataType = typeof(System.DateTime);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Address";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "City";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Region";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "PostalCode";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Country";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "HomePhone";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Extension";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Photo";
			column.DataType = typeof(System.Byte[]);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Notes";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ReportsTo";
			column.DataType = typeof(System.Int32);





			m_DataSet.Tables["Employees"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "PhotoPath";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Employees"].Columns.Add(column);

			DataColumn[] primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			m_DataSet.Tables["Employees"].PrimaryKey = primaryKeys;

			// Orders is a child table of Employees in this set, linked by the first relation
			// below.
			m_DataSet.Tables.Add("Orders");
				
			primaryKeyColumns = new ArrayList();
				
			// Construct Schema
			


			column = new DataColumn();
			column.ColumnName = "OrderID";
			column.DataType = typeof(System.Int32);




			// SPECIFICATIONS FOR PRIMARY KEY
			// DataColumn.AutoIncrement = True
			// DataColumn.Unique        = True
			// DataColumn.Nullable      = False
			column.AutoIncrement = true;
			// Uses the same countdown as the Employees key, so new orders get -1, -2, -3 and so
			// on.
			column.AutoIncrementSeed = -1;
			column.AutoIncrementStep = -1;
			column.Unique = true;
			column.AllowDBNull = false;
			



			primaryKeyColumns.Add(column);
			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "CustomerID";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "EmployeeID";
			column.DataType = typeof(System.Int32);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "OrderDate";
			column.DataType = typeof(System.DateTime);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "RequiredDate";
			column.DataType = typeof(System.DateTime);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShippedDate";
			column.DataType = typeof(System.DateTime);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipVia";
			column.DataType = typeof(System.Int32);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "Freight";
			column.DataType = typeof(System.Decimal);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipName";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipAddress";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipCity";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipRegion";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipPostalCode";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "ShipCountry";
			column.DataType = typeof(System.String);





			m_DataSet.Tables["Orders"].Columns.Add(column);

			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			m_DataSet.Tables["Orders"].PrimaryKey = primaryKeys;

			// This table carries the same two-column key as the base table of
			// EmployeeTerritoriesCollection.
			m_DataSet.Tables.Add("EmployeeTerritories");
				
			primaryKeyColumns = new ArrayList();
				
			// Construct Schema
			


			column = new DataColumn();
			column.ColumnName = "EmployeeID";
			column.DataType = typeof(System.Int32);


			// SPECIFICATIONS FOR PRIMARY KEY
			// DataColumn.AutoIncrement = False
			// DataColumn.Unique        = True
			// DataColumn.Nullable      = False
			column.Unique = true;
			column.AllowDBNull = false;

			primaryKeyColumns.Add(column);
			m_DataSet.Tables["EmployeeTerritories"].Columns.Add(column);


			column = new DataColumn();
			column.ColumnName = "TerritoryID";
			column.DataType = typeof(System.String);


			// SPECIFICATIONS FOR PRIMARY KEY
			// DataColumn.AutoIncrement = False
			// DataColumn.Unique        = True
			// DataColumn.Nullable      = False
			column.Unique = true;
			column.AllowDBNull = false;

			primaryKeyColumns.Add(column);
			m_DataSet.Tables["EmployeeTerritories"].Columns.Add(column);

			primaryKeys = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);
			m_DataSet.Tables["EmployeeTerritories"].PrimaryKey = primaryKeys;

			
			// Each column is fetched by table and column name. A name that is not found yields
			// null, which the relation constructor rejects.
			m_DataSet.Relations.Add(new System.Data.DataRelation("EmployeesEmployeeIDOrdersEmployeeID", 
				m_DataSet.Tables["Employees"].Columns["EmployeeID"],m_DataSet.Tables["Orders"].Columns["EmployeeID"]));
			m_DataSet.Relations.Add(new System.Data.DataRelation("EmployeesEmployeeIDEmployeeTerritoriesEmployeeID", 
				m_DataSet.Tables["Employees"].Columns["EmployeeID"],m_DataSet.Tables["EmployeeTerritories"].Columns["EmployeeID"]));
			// Employees is both parent and child in this relation: ReportsTo in one employee row
			// refers to EmployeeID in another. This is the base table's only parent relation, and
			// Add skips it.
			m_DataSet.Relations.Add(new System.Data.DataRelation("EmployeesEmployeeIDEmployeesReportsTo", 
				m_DataSet.Tables["Employees"].Columns["EmployeeID"],m_DataSet.Tables["Employees"].Columns["ReportsTo"]));
			// Removing a manager's row must not mark the reports' rows deleted.
			m_DataSet.Relations["EmployeesEmployeeIDEmployeesReportsTo"].ChildKeyConstraint.DeleteRule = Rule.None;
			// Set after the relations exist, so unique and foreign-key constraints are not
			// checked. An order row, a territory row or a ReportsTo value can point at an employee
			// that is not loaded here.
			m_DataSet.EnforceConstraints = false;
			// Gives m_ItemAdded a subscriber from the start, so Add's direct call never meets a
			// null delegate.
			m_ItemAdded += new ItemAddedDelegate(ItemAddedHandler);
		}
		/// <summary>
		/// Does nothing. It only keeps m_ItemAdded non-null.
		/// </summary>
		private void ItemAddedHandler(IDataItem item) {}
		#endregion

		#region IDataCollection Members

		/// <summary>
		/// These interface members forward to the internal properties, so code holding the
		/// collection as IDataCollection reads and replaces the same set, table, list and parent.
		/// </summary>
		DataSet DIALOG.Framework.IDataCollection.DataSet {
			get {
				return this.DataSet;
			}
			set {
				this.DataSet = value;
			}
		}

		DataTable DIALOG.Framework.IDataCollection.BaseTable {
			get {
				return this.BaseTable;
			}
			set {
				this.BaseTable = value;
			}
		}

		IList DIALOG.Framework.IDataCollection.Items {
			get {
				return this.Items;
			}
		}

		IDataItem DIALOG.Framework.IDataCollection.ParentItem {
			get {
				return this.ParentItem;
			}
			set {
				this.ParentItem = value;
			}
		}

		#endregion
	}
}
