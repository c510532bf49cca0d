/*
 * Keeps a list of OrdersItem objects whose rows live in a private DataSet that Init builds: an
 * Orders table used as the base table, four related tables, and four relations between them.
 * Loading runs through Select, SelectAll or the copying constructor. Each builds a query with
 * QueryHelper, fills the base table with DataAccessHelper.SelectInto, wraps each new row in an
 * OrdersItem and passes it to Add. Add copies keys from single-row parent tables into the item's
 * row, merges it into the DataSet and raises ItemAdded. Removal hooks take rows out of the base
 * table, while Save and Delete hand the whole collection to DataAccessHelper.Save.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG
{
    /// <summary>
    /// Provides an abstraction of a collection of Order objects, based on the CollectionBase class.
    /// </summary>
    public class OrdersCollection : System.Collections.CollectionBase, Framework.IDataCollection
    {
        /// <summary>
        /// Schema container created by Init; it can be swapped through the DataSet property, which
        /// does not update m_BaseTable.
        /// </summary>
        private DataSet m_DataSet;
        /// <summary>
        /// The "Orders" table of m_DataSet. SelectInto loads rows into it, and OnRemove and OnClear
        /// take rows out of it.
        /// </summary>
        private DataTable m_BaseTable;
        /// <summary>
        /// Only stored and returned here; no method in this class reads it.
        /// </summary>
        private IDataItem m_ParentItem;
        /// <summary>
        /// Null means Select uses BuildAdHocSelect; otherwise the text is appended verbatim, after
        /// one space, to the select-all query.
        /// </summary>
        private string m_Filter;

        #region Construction, filtering, indexing

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public OrdersCollection()
		{
			// Init has to run before anything else, because every other member reads m_DataSet or
			// m_BaseTable.
			Init();
		}

		/// <summary>
		/// Creates a new instance filled with the rows selected for an existing instance.
		/// </summary>
		public OrdersCollection(OrdersCollection collection)
		{
			// The new instance gets its own DataSet from Init. Items are not shared with the
			// source; fresh rows are read from the database with a query built from the source
			// collection.
			Init();

			// A null source leaves the new collection empty.
			if(collection != null)
			{
				// Create new Orders objects for each entry in the supplied collection
				// using an ad hoc query.
				QueryHelper helper = new QueryHelper(collection);
				string query;
						// The query is chosen the same way as in Select, but from the source
						// collection's filter rather than this one's.
						if (collection.Filter == null)
					query = helper.BuildAdHocSelect();
				else
					query = helper.BuildAdHocSelectAll() + " " + collection.Filter;
				// Don't execute the query if there's no where clause!
				if(query.Length > 0)
				{
					// The base table is new and empty here, so the loop below wraps exactly the
					// rows this query returned.
					DataAccessHelper.SelectInto(query, m_BaseTable);
					// Each row goes through Add rather than List.Add, so the parent-key copying
					// and the merge happen for loaded rows too.
					for(int i = 0; i < BaseTable.Rows.Count; i++)
						Add(new OrdersItem(m_BaseTable.Rows[i], this));
				}
			}
		}

        /// <summary>
        /// Contains the current filter.
        /// </summary>
        public string Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                // Setting the filter does not reload anything; it only takes effect on the next
                // Select call.
                m_Filter = value;
            }
        }

        /// <summary>
        /// Provides an indexer to get an item from the collection.
        /// </summary>
        public OrdersItem this[ int index ]  
        {
            get
            {
                // Read-only, so replacing an item means Remove then Add. An index outside
                // 0..Count-1 makes the underlying list throw ArgumentOutOfRangeException.
                return ((OrdersItem) List[index]);
            }
        }
        #endregion

        #region Adding, removing, finding etc
        /// <summary>
        /// Adds a new OrdersItem object to the collection.
        /// </summary>
        /// <param name="item">An OrdersItem object.</param>
        public int Add(OrdersItem item)
        {
            // Both branches overwrite this value, so the method returns either the new position or
            // the existing one.
            int result = -1;
            // The duplicate check uses Equals, so adding an item that is already present returns
            // its index without copying keys, merging or raising ItemAdded.
            if (!List.Contains(item))
            {
                // With the relations made in Init, the base table's parents are Customers,
                // Employees and Shippers; Order Details is a child and is not visited.
                for (int i = 0; i < BaseTable.ParentRelations.Count; i ++)
                {
                    DataRelation relation = BaseTable.ParentRelations[i];
                    DataTable parent = relation.ParentTable;
                    // Only a parent table holding exactly one row is used. With zero rows there is
                    // nothing to copy, and with several it is unclear which parent is meant, so
                    // the item's foreign keys are left as they are.
                    if (parent.Rows.Count != 1)
                        continue;
                    // Because of the check above, this loop runs exactly once, on the single
                    // parent row.
                    for (int j = 0; j < parent.Rows.Count; j ++)
                    {
                        DataRow parentRow = parent.Rows[j];
                        // ParentColumns and ChildColumns are parallel arrays, so index k pairs
                        // them. Here each relation has one column, e.g. Shippers.ShipperID is
                        // copied into the item's ShipVia.
                        for (int k = 0; k < relation.ParentColumns.Length; k ++)
                        {
                            DataColumn parentColumn = relation.ParentColumns[k];
                            DataColumn childColumn = relation.ChildColumns[k];
                            // The target column is looked up by name in the item's own row, so it
                            // must carry the base table's column names.
                            item.DataRow[childColumn.ColumnName] = parentRow[parentColumn];
                        }
                    }
                }
                // Merge the item into the containing DataSet
                MergeHelper.Merge(item, m_DataSet);
                // The keys are set before the merge so the merged row already carries them; the
                // item joins the list only afterwards.
                result = List.Add(item);
                // Raised last, once the item is in the list. Init attaches a handler, so the event
                // is never null here.
                ItemAdded(item);
            }
            else
                result = List.IndexOf(item);
            return result;
        }

        /// <summary>
        /// Checks if the collection contains a particular OrdersItem object.
        /// </summary>
        /// <param name="item">An OrdersItem object.</param>
        public bool Contains(OrdersItem item)
        {
            // Membership is decided by Equals on the stored items.
            return List.Contains(item);
        }

        /// <summary>
        /// Returns the 0-based index of a particular OrdersItem object.
        /// </summary>
        /// <param name="item">An OrdersItem object.</param>
        public int IndexOf(OrdersItem item)
        {
            // Returns -1 when the item is not in the list.
            return List.IndexOf(item);
        }

        /// <summary>
        /// Removes a particular OrdersItem object from the collection.
        /// </summary>
        /// <param name="item">An OrdersItem object.</param>
        public void Remove (OrdersItem item)
        {	
            // CollectionBase calls OnRemove before the item leaves the list. It throws
            // ArgumentException if the item is absent and ArgumentNullException if it is null.
            List.Remove(item);
        }

        /// <summary>
        /// DataRowCollection.Remove takes the row out of the table completely rather than flagging
        /// it Deleted, as the Delete method does. Items without a row are dropped from the list
        /// only.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            IDataItem item = (IDataItem)value;
            if (item.DataRow != null)
                m_BaseTable.Rows.Remove(item.DataRow);
        }
        /// <summary>
        /// Runs before CollectionBase empties the list, so this[i] still reaches every item and
        /// each bound row is taken out of the base table.
        /// </summary>
        protected override void OnClear()
        {
            for (int i = 0; i < Count; i ++)
                if (this[i].DataRow != null)
                    BaseTable.Rows.Remove(this[i].DataRow);
        }

        /// <summary>
        /// Factory method to create a new OrdersItem instance and add to the collection.
        /// </summary>
        public OrdersItem NewOrdersItem()
        {
            // Passing the new item through Add fills its foreign keys from any single-row parent
            // table before it is returned.
            OrdersItem item = new OrdersItem();
            Add(item);
            return item;
        }
        #endregion

        #region Data access methods
        /// <summary>
        /// Saves a collection of OrdersItems.
        /// </summary>
        /// <param name="cascade">Indicates if the highest level or all levels should be saved.</param>
        public void Save(bool cascade)
        {
            // The whole collection is handed over; cascade is forwarded unchanged to choose
            // between the top level and all levels.
            DataAccessHelper.Save(this, cascade);
        }
        /// <summary>
        /// Deletes the collection of OrdersItems.
        /// </summary>
        /// <param name="cascade">Indicates if the highest level or all levels should be deleted.</param>
        public void Delete(bool cascade)
        {
            // Each row is only flagged Deleted, not removed, so the items stay in the list and
            // their rows stay in the table for Save to act on.
            for (int i = 0; i < Count; i++)
            {
                IDataItem item = this[i];
                item.DataRow.Delete();
            }
            // Saving straight after flagging pushes the deletions, using the same cascade choice.
            Save(cascade);
        }
        /// <summary>
        /// Fills up a collection of OrdersItems using the current filter.
        /// </summary>
        public void Select()
        {
            String query;
            // Same query choice as the copying constructor: no filter gives BuildAdHocSelect; with
            // a filter, the filter text follows the select-all query after one space.
            QueryHelper helper = new QueryHelper(this);
            if (Filter == null)
                query = helper.BuildAdHocSelect();
            else
                query = helper.BuildAdHocSelectAll() + " " + Filter;
            // Clear goes through OnClear and takes the current items' rows out of the base table.
            // The loop below starts at row 0, so without it rows from an earlier load would be
            // wrapped again.
            Clear();
            // An empty query leaves the collection empty, because Clear has already run.
            if (query.Length > 0)
            {
                // The same table instance is reused, so the rows land in the schema built by Init.
                DataAccessHelper.SelectInto(query, m_BaseTable);
                for (int i = 0; i < BaseTable.Rows.Count; i++)
                    Add(new OrdersItem(m_BaseTable.Rows[i], this));
            }
        }
        /// <summary>
        /// Fills up the collection of OrdersItems in all levels
        /// </summary>
        public void SelectAll()
        {
            // No Clear and no filter: existing items stay, and the new rows are added to them.
            QueryHelper helper = new QueryHelper(this);
            string query = helper.BuildAdHocSelectAll();
            // Remembers the row count so only rows past it are wrapped. For example, 3 existing
            // rows plus 5 loaded means indices 3 to 7 become new items.
            int rowsBefore = m_BaseTable.Rows.Count;
            DataAccessHelper.SelectInto(query, m_BaseTable);
            for (int i = rowsBefore; i < m_BaseTable.Rows.Count; i++)
                Add(new OrdersItem(m_BaseTable.Rows[i], this));
        }
        #endregion
        #region Properties
        /// <summary>
        /// Replacing the DataSet leaves m_BaseTable pointing at whatever table it held before; the
        /// two must be set together.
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

		/// <summary>
		/// Read by Add for parent relations, by the load loops and by the removal hooks; setting it
		/// changes where all of them work.
		/// </summary>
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
		/// The live inner list. Adding through it bypasses this class's Add, so no keys are copied
		/// and no merge or ItemAdded happens.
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
        #region Events
        /// <summary>
        /// Raised by Add only for items that were not already present.
        /// </summary>
        internal event ItemAddedDelegate ItemAdded;
		#endregion
        #region Internal code
        /// <summary>
        /// Builds five tables, with their columns and keys, and four relations between them. Only
        /// Orders becomes the base table; the others are reached through m_DataSet.Tables or the
        /// relations.
        /// </summary>
        private void Init()
        {
        	m_DataSet = new DataSet();
            {
                m_DataSet.Tables.Add("Orders");
                // The table is looked up by name right after being added, so the base table field
                // refers to the DataSet's own instance.
                m_BaseTable = m_DataSet.Tables["Orders"];
                ArrayList primaryKeyColumns = new ArrayList();
                DataColumn[] primaryKeys;
                DataColumn c1 = new DataColumn();
                c1.ColumnName = "OrderID";
                c1.DataType = typeof(int);
                c1.AutoIncrement = true;
                // Seed -1 and step -1 give locally created rows OrderID -1, -2, -3 and so on,
                // which keeps them apart from non-negative keys read back from the database.
                c1.AutoIncrementSeed = -1;
                c1.AutoIncrementStep = -1;
                c1.Unique = true;
                c1.AllowDBNull = false;
                primaryKeyColumns.Add(c1);
                m_DataSet.Tables["Orders"].Columns.Add(c1);
                DataColumn c2 = new DataColumn();
                c2.ColumnName = "CustomerID";
                c2.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c2);
                DataColumn c3 = new DataColumn();
                c3.ColumnName = "EmployeeID";
                c3.DataType = typeof(int);
                m_DataSet.Tables["Orders"].Columns.Add(c3);
                DataColumn c4 = new DataColumn();
                c4.ColumnName = "OrderDate";
                c4.DataType = typeof(DateTime);
                m_DataSet.Tables["Orders"].Columns.Add(c4);
                DataColumn c5 = new DataColumn();
                c5.ColumnName = "RequiredDate";
                c5.DataType = typeof(DateTime);
                m_DataSet.Tables["Orders"].Columns.Add(c5);
                DataColumn c6 = new DataColumn();
                c6.ColumnName = "ShippedDate";
                c6.DataType = typeof(DateTime);
                m_DataSet.Tables["Orders"].Columns.Add(c6);
                DataColumn c7 = new DataColumn();
                c7.ColumnName = "ShipVia";
                c7.DataType = typeof(int);
                m_DataSet.Tables["Orders"].Columns.Add(c7);
                DataColumn c8 = new DataColumn();
                c8.ColumnName = "Freight";
                c8.DataType = typeof(decimal);
                m_DataSet.Tables["Orders"].Columns.Add(c8);
                DataColumn c9 = new DataColumn();
                c9.ColumnName = "ShipName";
                c9.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c9);
                DataColumn c10 = new DataColumn();
                c10.ColumnName = "ShipAddress";
                c10.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c10);
                DataColumn c11 = new DataColumn();
                c11.ColumnName = "ShipCity";
                c11.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c11);
                DataColumn c12 = new DataColumn();
                c12.ColumnName = "ShipRegion";
                c12.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c12);
                DataColumn c13 = new DataColumn();
                c13.ColumnName = "ShipPostalCode";
                c13.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c13);
                DataColumn c14 = new DataColumn();
                c14.ColumnName = "ShipCountry";
                c14.DataType = typeof(string);
                m_DataSet.Tables["Orders"].Columns.Add(c14);
                // PrimaryKey needs a DataColumn array, so the ArrayList of key columns is copied
                // into one; here the array has one column.
                primaryKeys = new DataColumn[primaryKeyColumns.Count];
                primaryKeyColumns.CopyTo(primaryKeys);
                m_DataSet.Tables["Orders"].PrimaryKey = primaryKeys;
            }
            {
                // No field keeps this table; it is reached only by name and through the relation
                // to Orders.
                m_DataSet.Tables.Add("Order Details");
                ArrayList primaryKeyColumns = new ArrayList();
                DataColumn[] primaryKeys;
                DataColumn c15 = new DataColumn();
                c15.ColumnName = "OrderID";
                c15.DataType = typeof(int);
                c15.Unique = true;
                c15.AllowDBNull = false;
                primaryKeyColumns.Add(c15);
                m_DataSet.Tables["Order Details"].Columns.Add(c15);
                DataColumn c16 = new DataColumn();
                c16.ColumnName = "ProductID";
                c16.DataType = typeof(int);
                c16.Unique = true;
                c16.AllowDBNull = false;
                primaryKeyColumns.Add(c16);
                m_DataSet.Tables["Order Details"].Columns.Add(c16);
                DataColumn c17 = new DataColumn();
                c17.ColumnName = "UnitPrice";
                c17.DataType = typeof(decimal);
                c17.AllowDBNull = false;
                m_DataSet.Tables["Order Details"].Columns.Add(c17);
                DataColumn c18 = new DataColumn();
                c18.ColumnName = "Quantity";
                c18.DataType = typeof(Int16);
                c18.AllowDBNull = false;
                m_DataSet.Tables["Order Details"].Columns.Add(c18);
                DataColumn c19 = new DataColumn();
                c19.ColumnName = "Discount";
                c19.DataType = typeof(float);
                c19.AllowDBNull = false;
                m_DataSet.Tables["Order Details"].Columns.Add(c19);
                // Two columns, OrderID and ProductID, were collected, so this key is composite.
                primaryKeys = new DataColumn[primaryKeyColumns.Count];
                primaryKeyColumns.CopyTo(primaryKeys);
                m_DataSet.Tables["Order Details"].PrimaryKey = primaryKeys;
            }
            {
                // The key is a string with no auto-increment, so new Customers rows need an
                // explicit CustomerID.
                m_DataSet.Tables.Add("Customers");
                ArrayList primaryKeyColumns = new ArrayList();
                DataColumn[] primaryKeys;
                DataColumn c20 = new DataColumn();
                c20.ColumnName = "CustomerID";
                c20.DataType = typeof(string);
                c20.Unique = true;
                c20.AllowDBNull = false;
                primaryKeyColumns.Add(c20);
                m_DataSet.Tables["Customers"].Columns.Add(c20);
                DataColumn c21 = new DataColumn();
                c21.ColumnName = "CompanyName";
                c21.DataType = typeof(string);
                c21.AllowDBNull = false;
                m_DataSet.Tables["Customers"].Columns.Add(c21);
                DataColumn c22 = new DataColumn();
                c22.ColumnName = "ContactName";
                c22.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c22);
                DataColumn c23 = new DataColumn();
                c23.ColumnName = "ContactTitle";
                c23.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c23);
                DataColumn c24 = new DataColumn();
                c24.ColumnName = "Address";
                c24.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c24);
                DataColumn c25 = new DataColumn();
                c25.ColumnName = "City";
                c25.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c25);
                DataColumn c26 = new DataColumn();
                c26.ColumnName = "Region";
                c26.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c26);
                DataColumn c27 = new DataColumn();
                c27.ColumnName = "PostalCode";
                c27.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c27);
                DataColumn c28 = new DataColumn();
                c28.ColumnName = "Country";
                c28.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c28);
                DataColumn c29 = new DataColumn();
                c29.ColumnName = "Phone";
                c29.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c29);
                DataColumn c30 = new DataColumn();
                c30.ColumnName = "Fax";
                c30.DataType = typeof(string);
                m_DataSet.Tables["Customers"].Columns.Add(c30);
                primaryKeys = new DataColumn[primaryKeyColumns.Count];
                primaryKeyColumns.CopyTo(primaryKeys);
                m_DataSet.Tables["Customers"].PrimaryKey = primaryKeys;
            }
            {
                m_DataSet.Tables.Add("Employees");
                ArrayList primaryKeyColumns = new ArrayList();
                DataColumn[] primaryKeys;
                DataColumn c31 = new DataColumn();
                c31.ColumnName = "EmployeeID";
                c31.DataType = typeof(int);
                c31.AutoIncrement = true;
                // Same negative numbering as OrderID: new employee rows get -1, -2 and so on.
                c31.AutoIncrementSeed = -1;
                c31.AutoIncrementStep = -1;
                c31.Unique = true;
                c31.AllowDBNull = false;
                primaryKeyColumns.Add(c31);
                m_DataSet.Tables["Employees"].Columns.Add(c31);
                DataColumn c32 = new DataColumn();
                c32.ColumnName = "LastName";
                c32.DataType = typeof(string);
                c32.AllowDBNull = false;
                m_DataSet.Tables["Employees"].Columns.Add(c32);
                DataColumn c33 = new DataColumn();
                c33.ColumnName = "FirstName";
                c33.DataType = typeof(string);
                c33.AllowDBNull = false;
                m_DataSet.Tables["Employees"].Columns.Add(c33);
                DataColumn c34 = new DataColumn();
                c34.ColumnName = "Title";
                c34.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c34);
                DataColumn c35 = new DataColumn();
                c35.ColumnName = "TitleOfCourtesy";
                c35.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c35);
                DataColumn c36 = new DataColumn();
                c36.ColumnName = "BirthDate";
                c36.DataType = typeof(DateTime);
                m_DataSet.Tables["Employees"].Columns.Add(c36);
                DataColumn c37 = new DataColumn();
                c37.ColumnName = "HireDate";
                c37.DataType = typeof(DateTime);
                m_DataSet.Tables["Employees"].Columns.Add(c37);
                DataColumn c38 = new DataColumn();
                c38.ColumnName = "Address";
                c38.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c38);
                DataColumn c39 = new DataColumn();
                c39.ColumnName = "City";
                c39.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c39);
                DataColumn c40 = new DataColumn();
                c40.ColumnName = "Region";
                c40.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c40);
                DataColumn c41 = new DataColumn();
                c41.ColumnName = "PostalCode";
                c41.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c41);
                DataColumn c42 = new DataColumn();
                c42.ColumnName = "Country";
                c42.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c42);
                DataColumn c43 = new DataColumn();
                c43.ColumnName = "HomePhone";
                c43.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c43);
                DataColumn c44 = new DataColumn();
                c44.ColumnName = "Extension";
                c44.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c44);
                DataColumn c45 = new DataColumn();
                c45.ColumnName = "Photo";
                // Stored as a byte array; the table does nothing else with it.
                c45.DataType = typeof(byte[]);
                m_DataSet.Tables["Employees"].Columns.Add(c45);
                DataColumn c46 = new DataColumn();
                c46.ColumnName = "Notes";
                c46.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c46);
                DataColumn c47 = new DataColumn();
                c47.ColumnName = "ReportsTo";
                c47.DataType = typeof(int);
                m_DataSet.Tables["Employees"].Columns.Add(c47);
                DataColumn c48 = new DataColumn();
                c48.ColumnName = "PhotoPath";
                c48.DataType = typeof(string);
                m_DataSet.Tables["Employees"].Columns.Add(c48);
                primaryKeys = new DataColumn[primaryKeyColumns.Count];
                primaryKeyColumns.CopyTo(primaryKeys);
                m_DataSet.Tables["Employees"].PrimaryKey = primaryKeys;
            }
            {
                m_DataSet.Tables.Add("Shippers");
                ArrayList primaryKeyColumns = new ArrayList();
                DataColumn[] primaryKeys;
                DataColumn c49 = new DataColumn();
                c49.ColumnName = "ShipperID";
                c49.DataType = typeof(int);
                // Shippers uses the same negative auto-increment scheme as Orders and Employees.
                c49.AutoIncrement = true;
                c49.AutoIncrementSeed = -1;
                c49.AutoIncrementStep = -1;
                c49.Unique = true;
                c49.AllowDBNull = false;
                primaryKeyColumns.Add(c49);
                m_DataSet.Tables["Shippers"].Columns.Add(c49);
                DataColumn c50 = new DataColumn();
                c50.ColumnName = "CompanyName";
                c50.DataType = typeof(string);
                c50.AllowDBNull = false;
                m_DataSet.Tables["Shippers"].Columns.Add(c50);
                DataColumn c51 = new DataColumn();
                c51.ColumnName = "Phone";
                c51.DataType = typeof(string);
                m_DataSet.Tables["Shippers"].Columns.Add(c51);
                primaryKeys = new DataColumn[primaryKeyColumns.Count];
                primaryKeyColumns.CopyTo(primaryKeys);
                m_DataSet.Tables["Shippers"].PrimaryKey = primaryKeys;
            }
			{
				// Each DataRelation built with this constructor also adds a unique constraint on
				// the parent column and a foreign-key constraint on the child column.
				m_DataSet.Relations.Add
				(
					new DataRelation
					(
						"OrdersOrderIDOrderDetailsOrderID",
						m_DataSet.Tables["Orders"].Columns["OrderID"],
						m_DataSet.Tables["Order Details"].Columns["OrderID"]
					)
				);
				// This relation and the next two make Customers, Employees and Shippers the base
				// table's parent relations, which is what Add walks.
				m_DataSet.Relations.Add
				(
					new DataRelation
					(
						"CustomersCustomerIDOrdersCustomerID",
						m_DataSet.Tables["Customers"].Columns["CustomerID"],
						m_DataSet.Tables["Orders"].Columns["CustomerID"]
					)
				);
				m_DataSet.Relations.Add
				(
					new DataRelation
					(
						"EmployeesEmployeeIDOrdersEmployeeID",
						m_DataSet.Tables["Employees"].Columns["EmployeeID"],
						m_DataSet.Tables["Orders"].Columns["EmployeeID"]
					)
				);
				// The column names differ here; Add copies by the child's name, so ShipVia
				// receives the ShipperID value.
				m_DataSet.Relations.Add
				(
					new DataRelation
					(
						"ShippersShipperIDOrdersShipVia",
						m_DataSet.Tables["Shippers"].Columns["ShipperID"],
						m_DataSet.Tables["Orders"].Columns["ShipVia"]
					)
				);
			}
			// With constraints off, order rows can be loaded or added when their customer,
			// employee or shipper rows are not in the DataSet, and duplicate keys are not rejected
			// while loading.
			m_DataSet.EnforceConstraints = false;

			// Attaching this handler means Add can raise ItemAdded without checking it for null.
			ItemAdded +=new ItemAddedDelegate(ItemAddedHandler);
        }
		/// <summary>
		/// Does nothing; its only effect is to keep ItemAdded non-null.
		/// </summary>
		private void ItemAddedHandler(IDataItem item)
		{
		}
        #endregion
        #region IDataCollection
        /// <summary>
        /// The explicit interface members forward to the internal properties, so code holding the
        /// collection as IDataCollection reads and writes the same fields.
        /// </summary>
        DataSet Framework.IDataCollection.DataSet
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
 
		/// <summary>
		/// A table set here becomes the one Add, the loaders and the removal hooks use.
		/// </summary>
		DataTable Framework.IDataCollection.BaseTable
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

		/// <summary>
		/// Returns the same live list as Items, so changes through it skip this class's Add.
		/// </summary>
		IList Framework.IDataCollection.Items
		{
			get
			{
				return Items;
			}
		}

		/// <summary>
		/// Forwards to the same stored field; nothing in this class uses the value.
		/// </summary>
		IDataItem Framework.IDataCollection.ParentItem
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
