/*
 * Keeps a list of CustomersItem objects in step with the rows of a "Customers" DataTable. That
 * table lives in a private DataSet together with "Orders" and "CustomerCustomerDemo" tables and
 * two relations keyed on CustomerID. Both constructors call Init first, because most members read
 * m_DataSet and m_BaseTable, which Init creates. Loading builds SQL with QueryHelper, fills the
 * base table through DataAccessHelper.SelectInto and wraps each row in a CustomersItem. Saving and
 * deleting hand the whole collection to DataAccessHelper.Save, while removing items from the list
 * also drops their rows from the base table through the CollectionBase hooks.
 */
namespace DIALOG {
	// Customers Collection class
	public class CustomersCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection {
		// ItemAdded event backing delegate, used to control child record linking
		private DIALOG.Framework.ItemAddedDelegate m_ItemAdded;
		/// <summary>
		/// DataSet built by Init that holds the base table and its two child tables; the internal
		/// DataSet property can replace it.
		/// </summary>
		System.Data.DataSet m_DataSet;
		/// <summary>
		/// The "Customers" table of m_DataSet after Init; Add, Select, SelectAll and the removal
		/// hooks all work on whatever table this field holds at the time.
		/// </summary>
		System.Data.DataTable m_BaseTable;
		/// <summary>
		/// Only stored and returned through ParentItem; nothing in this class reads it.
		/// </summary>
		DIALOG.Framework.IDataItem m_ParentItem;
		/// <summary>
		/// Null means "no filter" and selects the other query builder in Select and in the copy
		/// constructor.
		/// </summary>
		string m_Filter;

		/// <summary>
		/// Public constructor.
		/// </summary>
		public CustomersCollection() {
			// Builds the schema and hooks the default ItemAdded handler, so Add can raise the
			// event without a null check.
			Init();
		}

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="collection">Collection from which to construct this item.  The constructor will query the primary keys for the collection.</param>
		public CustomersCollection( CustomersCollection collection ) {
			// Init runs before the query so that the rows land in this instance's own base table,
			// not in the source collection's.
			Init();

			// A null source leaves the new collection empty but with its schema in place.
			if (collection != null) {
				
				string sqlStatement;
				DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(collection);

				// A non-null filter is appended verbatim after a space to the select-all
				// statement, so it must be valid SQL on its own; an empty string still takes this
				// branch and adds only a trailing space.
				if (collection.Filter == null)
					sqlStatement = helper.BuildAdHocSelect();
				else
					sqlStatement = helper.BuildAdHocSelectAll() + " " + collection.Filter;

				// An empty statement from the helper skips the database call entirely.
				if (sqlStatement.Length > 0) {
					DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(sqlStatement, m_BaseTable);
					for (int i = 0; i< this.BaseTable.Rows.Count; i++) {
						// The CustomersItem row constructor already puts the item into List
						// through its own Init, so this Add finds it there and only returns its
						// index, with no key copying, merge or ItemAdded call.
						this.Add(new CustomersItem(m_BaseTable.Rows[i], this));
					}
				}
			}
		}

		//	Native SQL clause accessor property for the selection clause.
		public string Filter {
			get {
				return m_Filter;
			}
			set {
				m_Filter = value;
			}
		}
		// Item Accessor
		public CustomersItem this[int index] {
			// Throws InvalidCastException if something other than a CustomersItem was placed in
			// List through the Items property.
			get {return ((CustomersItem)List[index]);}
		}

		/// <summary>
		/// Method to Add new items to the collection.
		/// </summary>
		public int Add(CustomersItem item) {
			// Stays -1 only if List.Add itself fails to return an index; both branches overwrite
			// it.
			int i = -1;
			// An item already in the list is not linked, merged or announced a second time; its
			// existing index is returned instead.
			if (!this.List.Contains(item)) {

				//	Set the foreign keys
				for( int relation_counter = 0; relation_counter < this.BaseTable.ParentRelations.Count; relation_counter++ )
				{
					System.Data.DataRelation	relation = this.BaseTable.ParentRelations[relation_counter];
					System.Data.DataTable		parentTable = relation.ParentTable;
					// Keys are copied only when the parent table holds exactly one row, so it is
					// clear which parent the new row belongs to. With the schema from Init,
					// Customers is only a parent, so this loop does nothing unless BaseTable has
					// been replaced.
					if( parentTable.Rows.Count != 1 )
						continue;
				
					for( int row_counter = 0; row_counter < parentTable.Rows.Count; row_counter++ )
					{
						System.Data.DataRow	parentRow = parentTable.Rows[row_counter];
				
						// ParentColumns and ChildColumns are paired by position, so the
						// pair_count-th parent value goes into the pair_count-th child column.
						for( int pair_count = 0; pair_count < relation.ParentColumns.Length; pair_count++ )
						{
							System.Data.DataColumn	parentColumn = relation.ParentColumns[pair_count];
							System.Data.DataColumn	childColumn = relation.ChildColumns[pair_count];
				
							item.DataRow[childColumn.ColumnName] = parentRow[parentColumn];
						}
					}
				}
				// Merge so the foreign key is seen
				DIALOG.Framework.MergeHelper.Merge(item, m_DataSet);
				// An item built by NewCustomersItem starts with a row in its own temporary
				// collection, so it reaches this point, and Merge copies it into m_DataSet before
				// it joins the list.
				i = List.Add(item);

				// We must call the eventhandler AFTER the item is
				// added so the new item is referenced properly
				m_ItemAdded(item);

			} else
				i = this.List.IndexOf(item);
			// Either the new index or the existing index of a duplicate.
			return i;
		}
		/// <summary>
		/// Method to determine if an item is member of the collection.
		/// </summary>
		public bool Contains(CustomersItem item) {
			// Compares through List, so this tests the item object itself, not equal column
			// values.
			return List.Contains(item);
		}

		/// <summary>
		/// Method to retrieve the index of the item within the collection.
		/// </summary>
		public int IndexOf(CustomersItem item) {
			return List.IndexOf(item);
		}

		/// <summary>
		/// Method to remove an item from the collection.
		/// </summary>
		public void Remove(CustomersItem item) {
			// Goes through CollectionBase, which calls OnRemove, so the item's row is removed from
			// BaseTable as well; nothing is marked deleted for the database.
			List.Remove(item);
		}

		/// <summary>
		/// Method to add a new item to the collection.
		/// </summary>
		public CustomersItem NewCustomersItem() {
			// The parameterless CustomersItem constructor gives the item a fresh collection and
			// row of its own, so the following Add takes the merge path into this DataSet.
			CustomersItem item = new CustomersItem();
			this.Add(item);
			return item;
		}

		/// <summary>
		/// Method to Save the current collection.
		/// </summary>
		/// <param name="cascade">Flag defining if decendents are processed as well.</param>
		public void Save(bool cascade) {
			// Passes the whole collection; cascade is handed on unchanged.
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Method to Delete the collection contents.
		/// </summary>
		/// <param name="cascade">Flag defining if decendents are processed as well.</param>
		public void Delete(bool cascade) {
			// Each row is only marked deleted here; the items stay in the list, and the single
			// Save call afterwards does the database work.
			for (int i = 0; i < this.Count; i++) {
				DIALOG.Framework.IDataItem item = this[i];
				item.DataRow.Delete();
			}
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Replaces the contents: the query text is built the same way as in the copy constructor,
		/// but the results go into this collection's own table.
		/// </summary>
		public void Select() {
			// Unlike the copy constructor, the helper here is built from this collection, so its
			// own Filter is used.
			string sqlStatement;
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);

			if (this.Filter == null)
				sqlStatement = helper.BuildAdHocSelect();
			else
				sqlStatement = helper.BuildAdHocSelectAll() + " " + this.Filter;

			// Clear runs OnClear first, which removes each item's row from BaseTable, and then
			// empties the list, so the loop below starts from the table as it stands after that
			// removal.
			this.Clear();
			// An empty statement leaves the collection cleared and unloaded.
			if (sqlStatement.Length > 0) {
				DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(sqlStatement, m_BaseTable);
				// Starts at row zero, unlike SelectAll, so every row still in the table after
				// Clear is wrapped.
				for (int i = 0; i< this.BaseTable.Rows.Count; i++) {
					this.Add(new CustomersItem(m_BaseTable.Rows[i], this));
				}
			}
		}

		/// <summary>
		/// Appends rather than replaces: the list is not cleared and Filter is ignored.
		/// </summary>
		public void SelectAll() {
			string sqlStatement = new DIALOG.Framework.SQLServer.QueryHelper( this ).BuildAdHocSelectAll();
			// Example: with 3 rows already in the table and 5 after the query, only rows 3 and 4
			// get new items, so existing items are not wrapped twice.
			int rowsBefore = m_BaseTable.Rows.Count;
			DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto( sqlStatement, m_BaseTable );

			for( int i = rowsBefore; i < m_BaseTable.Rows.Count; i++ )
				this.Add( new CustomersItem( m_BaseTable.Rows[i], this) );
		}

		/// <summary>
		/// The setter does not touch BaseTable; a caller that swaps DataSets must set BaseTable
		/// separately, as CustomersItem does for its child collections.
		/// </summary>
		internal System.Data.DataSet DataSet {
			get {
				return m_DataSet;
			}
			set {
				m_DataSet = value;
			}
		}

		internal System.Data.DataTable BaseTable {
			get {
				return m_BaseTable;
			}
			set {
				m_BaseTable = value;
			}
		}

		/// <summary>
		/// Gives direct access to the CollectionBase list; adding through it skips Add, and
		/// CustomersItem.Init relies on this to register itself.
		/// </summary>
		internal System.Collections.IList Items {
			get {
				return List;
			}
		}

		internal DIALOG.Framework.IDataItem ParentItem {
			get {
				return m_ParentItem;
			}
			set {
				m_ParentItem = value;
			}
		}

		// ItemAdded event to help control child record linking
        internal event DIALOG.Framework.ItemAddedDelegate ItemAdded {
			// Synchronized makes the accessor lock on this instance while the delegate is
			// combined, so concurrent subscriptions do not lose handlers.
			[ System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			add {
                m_ItemAdded += value;
            }
			[ System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			remove {
                m_ItemAdded -= value;
            }
        }

		/// <summary>
		/// Runs before CollectionBase takes the item out of the list; rows already set to null by
		/// CustomersItem.Delete are skipped.
		/// </summary>
		protected override void OnRemove(int index, object value) {
			DIALOG.Framework.IDataItem item = (DIALOG.Framework.IDataItem)value;
			if (item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>
		/// Runs before the list is emptied, so Count and the indexer still show every item while
		/// their rows are removed.
		/// </summary>
		protected override void OnClear() {
			for (int i = 0; i< this.Count;i++) {
				if (this[i].DataRow != null)
					this.BaseTable.Rows.Remove(this[i].DataRow);
			}
		}

		private void Init() {
            // A fresh DataSet for each collection, so two collections share no rows unless one is
            // merged into the other.
            m_DataSet = new System.Data.DataSet();

            m_DataSet.Tables.Add( "Customers" );
            m_BaseTable = m_DataSet.Tables["Customers"];
            System.Collections.ArrayList primaryKeyColumns = new System.Collections.ArrayList();
            System.Data.DataColumn[] primaryKeys;

            // CustomerID
            System.Data.DataColumn CustomerIDColumn = new System.Data.DataColumn();
            // The single primary key column of Customers; it is required and unique.
            CustomerIDColumn.ColumnName = "CustomerID";
            CustomerIDColumn.DataType = typeof(System.String);
            CustomerIDColumn.Unique = true;
            CustomerIDColumn.AllowDBNull = false;
            primaryKeyColumns.Add(CustomerIDColumn);
            m_DataSet.Tables["Customers"].Columns.Add(CustomerIDColumn);

            // CompanyName
            System.Data.DataColumn CompanyNameColumn = new System.Data.DataColumn();
            CompanyNameColumn.ColumnName = "CompanyName";
            CompanyNameColumn.DataType = typeof(System.String);
            CompanyNameColumn.AllowDBNull = false;
            m_DataSet.Tables["Customers"].Columns.Add(CompanyNameColumn);

            // ContactName
            System.Data.DataColumn ContactNameColumn = new System.Data.DataColumn();
            ContactNameColumn.ColumnName = "ContactName";
            ContactNameColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(ContactNameColumn);

            // ContactTitle
            System.Data.DataColumn ContactTitleColumn = new System.Data.DataColumn();
            ContactTitleColumn.ColumnName = "ContactTitle";
            ContactTitleColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(ContactTitleColumn);

            // Address
            System.Data.DataColumn AddressColumn = new System.Data.DataColumn();
            AddressColumn.ColumnName = "Address";
            AddressColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(AddressColumn);

            // City
            System.Data.DataColumn CityColumn = new System.Data.DataColumn();
            CityColumn.ColumnName = "City";
            CityColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(CityColumn);

            // Region
            System.Data.DataColumn RegionColumn = new System.Data.DataColumn();
            RegionColumn.ColumnName = "Region";
            RegionColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(RegionColumn);

            // PostalCode
            System.Data.DataColumn PostalCodeColumn = new System.Data.DataColumn();
            PostalCodeColumn.ColumnName = "PostalCode";
            PostalCodeColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(PostalCodeColumn);

            // Country
            System.Data.DataColumn CountryColumn = new System.Data.DataColumn();
            CountryColumn.ColumnName = "Country";
            CountryColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(CountryColumn);

            // Phone
            System.Data.DataColumn PhoneColumn = new System.Data.DataColumn();
            PhoneColumn.ColumnName = "Phone";
            PhoneColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(PhoneColumn);

            // Fax
            System.Data.DataColumn FaxColumn = new System.Data.DataColumn();
            FaxColumn.ColumnName = "Fax";
            FaxColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Customers"].Columns.Add(FaxColumn);

            // Setup primary key definition.
            primaryKeys = new System.Data.DataColumn[primaryKeyColumns.Count];
            primaryKeyColumns.CopyTo(primaryKeys);
            // The ArrayList is copied into an array because DataTable.PrimaryKey takes a
            // DataColumn array.
            m_DataSet.Tables["Customers"].PrimaryKey = primaryKeys;

            m_DataSet.Tables.Add( "Orders" );
            primaryKeyColumns = new System.Collections.ArrayList();

            // OrderID
            System.Data.DataColumn OrderIDColumn = new System.Data.DataColumn();
            OrderIDColumn.ColumnName = "OrderID";
            OrderIDColumn.DataType = typeof(System.Int32);
            // Seed -1 and step -1 give new local rows the keys -1, -2, -3 and so on, so they can
            // never collide with positive keys.
            OrderIDColumn.AutoIncrement = true;
            OrderIDColumn.AutoIncrementSeed = -1;
            OrderIDColumn.AutoIncrementStep = -1;
            OrderIDColumn.Unique = true;
            OrderIDColumn.AllowDBNull = false;
            primaryKeyColumns.Add(OrderIDColumn);
            m_DataSet.Tables["Orders"].Columns.Add(OrderIDColumn);

            // CustomerID
            System.Data.DataColumn CustomerIDColumn1 = new System.Data.DataColumn();
            CustomerIDColumn1.ColumnName = "CustomerID";
            CustomerIDColumn1.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(CustomerIDColumn1);

            // EmployeeID
            System.Data.DataColumn EmployeeIDColumn = new System.Data.DataColumn();
            EmployeeIDColumn.ColumnName = "EmployeeID";
            EmployeeIDColumn.DataType = typeof(System.Int32);
            m_DataSet.Tables["Orders"].Columns.Add(EmployeeIDColumn);

            // OrderDate
            System.Data.DataColumn OrderDateColumn = new System.Data.DataColumn();
            OrderDateColumn.ColumnName = "OrderDate";
            OrderDateColumn.DataType = typeof(System.DateTime);
            m_DataSet.Tables["Orders"].Columns.Add(OrderDateColumn);

            // RequiredDate
            System.Data.DataColumn RequiredDateColumn = new System.Data.DataColumn();
            RequiredDateColumn.ColumnName = "RequiredDate";
            RequiredDateColumn.DataType = typeof(System.DateTime);
            m_DataSet.Tables["Orders"].Columns.Add(RequiredDateColumn);

            // ShippedDate
            System.Data.DataColumn ShippedDateColumn = new System.Data.DataColumn();
            ShippedDateColumn.ColumnName = "ShippedDate";
            ShippedDateColumn.DataType = typeof(System.DateTime);
            m_DataSet.Tables["Orders"].Columns.Add(ShippedDateColumn);

            // ShipVia
            System.Data.DataColumn ShipViaColumn = new System.Data.DataColumn();
            ShipViaColumn.ColumnName = "ShipVia";
            ShipViaColumn.DataType = typeof(System.Int32);
            m_DataSet.Tables["Orders"].Columns.Add(ShipViaColumn);

            // Freight
            System.Data.DataColumn FreightColumn = new System.Data.DataColumn();
            FreightColumn.ColumnName = "Freight";
            FreightColumn.DataType = typeof(System.Decimal);
            m_DataSet.Tables["Orders"].Columns.Add(FreightColumn);

            // ShipName
            System.Data.DataColumn ShipNameColumn = new System.Data.DataColumn();
            ShipNameColumn.ColumnName = "ShipName";
            ShipNameColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(ShipNameColumn);

            // ShipAddress
            System.Data.DataColumn ShipAddressColumn = new System.Data.DataColumn();
            ShipAddressColumn.ColumnName = "ShipAddress";
            ShipAddressColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(ShipAddressColumn);

            // ShipCity
            System.Data.DataColumn ShipCityColumn = new System.Data.DataColumn();
            ShipCityColumn.ColumnName = "ShipCity";
            ShipCityColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(ShipCityColumn);

            // ShipRegion
            System.Data.DataColumn ShipRegionColumn = new System.Data.DataColumn();
            ShipRegionColumn.ColumnName = "ShipRegion";
            ShipRegionColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(ShipRegionColumn);

            // ShipPostalCode
            System.Data.DataColumn ShipPostalCodeColumn = new System.Data.DataColumn();
            ShipPostalCodeColumn.ColumnName = "ShipPostalCode";
            ShipPostalCodeColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(ShipPostalCodeColumn);

            // ShipCountry
            System.Data.DataColumn ShipCountryColumn = new System.Data.DataColumn();
            ShipCountryColumn.ColumnName = "ShipCountry";
            ShipCountryColumn.DataType = typeof(System.String);
            m_DataSet.Tables["Orders"].Columns.Add(ShipCountryColumn);

            // Setup primary key definition.
            primaryKeys = new System.Data.DataColumn[primaryKeyColumns.Count];
            primaryKeyColumns.CopyTo(primaryKeys);
            m_DataSet.Tables["Orders"].PrimaryKey = primaryKeys;

            m_DataSet.Tables.Add( "CustomerCustomerDemo" );
            primaryKeyColumns = new System.Collections.ArrayList();

            // CustomerID
            System.Data.DataColumn CustomerIDColumn2 = new System.Data.DataColumn();
            CustomerIDColumn2.ColumnName = "CustomerID";
            CustomerIDColumn2.DataType = typeof(System.String);
            CustomerIDColumn2.Unique = true;
            CustomerIDColumn2.AllowDBNull = false;
            primaryKeyColumns.Add(CustomerIDColumn2);
            m_DataSet.Tables["CustomerCustomerDemo"].Columns.Add(CustomerIDColumn2);

            // CustomerTypeID
            System.Data.DataColumn CustomerTypeIDColumn = new System.Data.DataColumn();
            CustomerTypeIDColumn.ColumnName = "CustomerTypeID";
            CustomerTypeIDColumn.DataType = typeof(System.String);
            CustomerTypeIDColumn.Unique = true;
            CustomerTypeIDColumn.AllowDBNull = false;
            primaryKeyColumns.Add(CustomerTypeIDColumn);
            m_DataSet.Tables["CustomerCustomerDemo"].Columns.Add(CustomerTypeIDColumn);

            // Setup primary key definition.
            primaryKeys = new System.Data.DataColumn[primaryKeyColumns.Count];
            primaryKeyColumns.CopyTo(primaryKeys);
            m_DataSet.Tables["CustomerCustomerDemo"].PrimaryKey = primaryKeys;

			// Relation names must stay as they are: CustomersItem.GetDataSet looks up child rows
			// by these exact strings.
			m_DataSet.Relations.Add("CustomersCustomerIDOrdersCustomerID", m_DataSet.Tables["Customers"].Columns["CustomerID"], m_DataSet.Tables["Orders"].Columns["CustomerID"]);
			m_DataSet.Relations.Add("CustomersCustomerIDCustomerCustomerDemoCustomerID", m_DataSet.Tables["Customers"].Columns["CustomerID"], m_DataSet.Tables["CustomerCustomerDemo"].Columns["CustomerID"]);
			// Constraint checks are turned off, so the unique and foreign-key constraints created
			// by the primary keys and relations above are not checked while rows are loaded or
			// merged.
			m_DataSet.EnforceConstraints = false;

			// This empty handler means m_ItemAdded is never null when Add invokes it.
			m_ItemAdded += new DIALOG.Framework.ItemAddedDelegate(ItemAddedHandler);
		}

		/// <summary>
		/// Has no body; it exists only to give m_ItemAdded an initial target.
		/// </summary>
		private void ItemAddedHandler(DIALOG.Framework.IDataItem item) {
		}

		
		
		/// <summary>
		/// Explicit interface members forward to the internal properties, so framework helpers such
		/// as QueryHelper and DataAccessHelper can reach the same fields.
		/// </summary>
		System.Data.DataSet DIALOG.Framework.IDataCollection.DataSet {
			get {
				return this.DataSet;
			}
			set {
				this.DataSet = value;
			}
		}

		System.Data.DataTable DIALOG.Framework.IDataCollection.BaseTable {
			get {
				return this.BaseTable;
			}
			set {
				this.BaseTable = value;
			}
		}

		System.Collections.IList DIALOG.Framework.IDataCollection.Items {
			get {
				return this.Items;
			}
		}

		DIALOG.Framework.IDataItem DIALOG.Framework.IDataCollection.ParentItem {
			get {
				return this.ParentItem;
			}
			set {
				this.ParentItem = value;
			}
		}
	}
}
