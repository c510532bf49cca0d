namespace DIALOG {
	// Customers Item class
	public class CustomersItem : DIALOG.Framework.IDataItem {
		/// <summary>
		/// The collection whose table holds m_DataRow. New and loaded items sit in its list from
		/// construction on.
		/// </summary>
		CustomersCollection	m_Collection;
		System.Data.DataRow m_DataRow;
		/// <summary>
		/// Child collections opened through the accessors below, cached one per type.
		/// m_ActiveParents lists the items whose child collection this item was added to.
		/// </summary>
		System.Collections.ArrayList m_ActiveCollections;
		System.Collections.ArrayList m_ActiveParents;
		/// <summary>
		/// Public constructor.
		/// </summary>
		public CustomersItem()
			: this(new CustomersCollection()) {
		}

		/// <summary>
		/// The new row goes into the collection's table at once, and its columns hold DBNull until
		/// they are assigned.
		/// </summary>
		internal CustomersItem( CustomersCollection collection ) {
			m_Collection = collection;
			
			//	Create a new row and add it to the table.
			System.Data.DataRow dr = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add( dr );
			m_DataRow = dr;
			
			Init();
		}

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="item">Item from which to construct this item.  The constructor will query the primary keys for the new item.</param>
		public CustomersItem( CustomersItem item )
		{
			// The lookup is built from the source item's whole collection, not from the item
			// alone. Only a result of exactly one row is adopted; otherwise every field stays null
			// and IsValid is false.
			CustomersCollection col = new CustomersCollection( item.Collection );
			if( col.Count == 1 )
			{
				m_Collection = col;
				// Shares the loaded item's lists and row rather than copying them.
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		internal CustomersItem( System.Data.DataRow customersRow, CustomersCollection collection ) {
			m_Collection = collection;
			m_DataRow = customersRow;

			Init();
		}
		public bool IsValid {
			get {
				// False after Delete, or when the copying constructor found no single match.
				return (m_DataRow != null);
			}
		}


		//	Property for CustomerID
		public string CustomerID {
			get {
				// Like every string accessor here, the cast throws InvalidCastException when the
				// column holds DBNull. Check the matching IsNull method first.
				return (string)(m_DataRow["CustomerID"]);
			}
			set {
				// Limits count characters, so a 5-character ID passes and a 6-character one
				// throws. A null value throws NullReferenceException here; nullable columns are
				// cleared with their SetNull method instead.
				if (value.Length > 5)
					throw new System.Data.DataException("The maximum length for CustomerID cannot exceed 5.");
				m_DataRow["CustomerID"] = value;}
		}

		//	Property for CompanyName
		public string CompanyName {
			get {
				return (string)(m_DataRow["CompanyName"]);
			}
			set {
				if (value.Length > 40)
					throw new System.Data.DataException("The maximum length for CompanyName cannot exceed 40.");
				m_DataRow["CompanyName"] = value;}
		}

		//	Property for ContactName
		public string ContactName {
			get {
				return (string)(m_DataRow["ContactName"]);
			}
			set {
				if (value.Length > 30)
					throw new System.Data.DataException("The maximum length for ContactName cannot exceed 30.");
				m_DataRow["ContactName"] = value;}
		}

		//	Property for ContactTitle
		public string ContactTitle {
			get {
				return (string)(m_DataRow["ContactTitle"]);
			}
			set {
				if (value.Length > 30)
					throw new System.Data.DataException("The maximum length for ContactTitle cannot exceed 30.");
				m_DataRow["ContactTitle"] = value;}
		}

		//	Property for Address
		public string Address {
			get {
				return (string)(m_DataRow["Address"]);
			}
			set {
				if (value.Length > 60)
					throw new System.Data.DataException("The maximum length for Address cannot exceed 60.");
				m_DataRow["Address"] = value;}
		}

		//	Property for City
		public string City {
			get {
				return (string)(m_DataRow["City"]);
			}
			set {
				if (value.Length > 15)
					throw new System.Data.DataException("The maximum length for City cannot exceed 15.");
				m_DataRow["City"] = value;}
		}

		//	Property for Region
		public string Region {
			get {
				return (string)(m_DataRow["Region"]);
			}
			set {
				if (value.Length > 15)
					throw new System.Data.DataException("The maximum length for Region cannot exceed 15.");
				m_DataRow["Region"] = value;}
		}

		//	Property for PostalCode
		public string PostalCode {
			get {
				return (string)(m_DataRow["PostalCode"]);
			}
			set {
				if (value.Length > 10)
					throw new System.Data.DataException("The maximum length for PostalCode cannot exceed 10.");
				m_DataRow["PostalCode"] = value;}
		}

		//	Property for Country
		public string Country {
			get {
				return (string)(m_DataRow["Country"]);
			}
			set {
				if (value.Length > 15)
					throw new System.Data.DataException("The maximum length for Country cannot exceed 15.");
				m_DataRow["Country"] = value;}
		}

		//	Property for Phone
		public string Phone {
			get {
				return (string)(m_DataRow["Phone"]);
			}
			set {
				if (value.Length > 24)
					throw new System.Data.DataException("The maximum length for Phone cannot exceed 24.");
				m_DataRow["Phone"] = value;}
		}

		//	Property for Fax
		public string Fax {
			get {
				return (string)(m_DataRow["Fax"]);
			}
			set {
				if (value.Length > 24)
					throw new System.Data.DataException("The maximum length for Fax cannot exceed 24.");
				m_DataRow["Fax"] = value;}
		}

		//	Collection accessor for <OrdersCollection> the <FK_Orders_Customers> is <true>
		public OrdersCollection OrdersCollection {
			get {
				OrdersCollection ordersCol = null;

				// Cached per item by exact type, so the first load is reused. Later changes to
				// CustomerID or to the database are not seen until Select clears the cache.
				for (int i = 0; i < m_ActiveCollections.Count; i++) {
					if (m_ActiveCollections[i].GetType() == typeof(OrdersCollection) ) {
						ordersCol = (OrdersCollection)m_ActiveCollections[i];
						break;
					}
				}

				if (ordersCol == null) {
					// The template item carries this customer's key in its foreign-key columns.
					// The child collection's query is built from the template's collection.
					OrdersItem item = new OrdersItem();

					for (int i = 0; i < item.Collection.BaseTable.ParentRelations.Count; i++) {
						System.Data.DataRelation relation = item.Collection.BaseTable.ParentRelations[i];
						// Relations are matched by parent table name, so only those pointing at
						// this item's table feed the template row.
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName) {
							for (int j = 0; j < relation.ChildColumns.Length; j++) {
								System.Data.DataColumn dcParent = relation.ParentColumns[j];
								System.Data.DataColumn dcChild = relation.ChildColumns[j];
								item.DataRow[dcChild] = DataRow[dcParent.ColumnName];
							}
						}
					}

					ordersCol = new OrdersCollection(item.Collection);

					// Loaded rows are merged into this customer's DataSet. The collection is then
					// pointed at that DataSet's table, so later adds land beside the customer row.
					for (int i = 0; i < ordersCol.Items.Count; i++) 
						DIALOG.Framework.MergeHelper.Merge(ordersCol[i], m_Collection.DataSet);

					ordersCol.BaseTable = m_Collection.DataSet.Tables[ordersCol.BaseTable.TableName];
					ordersCol.DataSet = m_Collection.DataSet;
					// Items added to this collection later get this customer recorded in their
					// ActiveParents.
					ordersCol.ItemAdded += new DIALOG.Framework.ItemAddedDelegate(CollectionItemAdded);
					m_ActiveCollections.Add(ordersCol);
				}

				return ordersCol;
			}
		}

		//	Collection accessor for <CustomerCustomerDemoCollection> the <FK_Customer_CustomerDemo_Customers> is <true>
		public CustomerCustomerDemoCollection CustomerCustomerDemoCollection {
			get {
				// Same caching and loading as OrdersCollection, applied to CustomerCustomerDemo
				// rows.
				CustomerCustomerDemoCollection customerCustomerDemoCol = null;

				for (int i = 0; i < m_ActiveCollections.Count; i++) {
					if (m_ActiveCollections[i].GetType() == typeof(CustomerCustomerDemoCollection) ) {
						customerCustomerDemoCol = (CustomerCustomerDemoCollection)m_ActiveCollections[i];
						break;
					}
				}

				if (customerCustomerDemoCol == null) {
					CustomerCustomerDemoItem item = new CustomerCustomerDemoItem();

					for (int i = 0; i < item.Collection.BaseTable.ParentRelations.Count; i++) {
						System.Data.DataRelation relation = item.Collection.BaseTable.ParentRelations[i];
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName) {
							for (int j = 0; j < relation.ChildColumns.Length; j++) {
								System.Data.DataColumn dcParent = relation.ParentColumns[j];
								System.Data.DataColumn dcChild = relation.ChildColumns[j];
								item.DataRow[dcChild] = DataRow[dcParent.ColumnName];
							}
						}
					}

					customerCustomerDemoCol = new CustomerCustomerDemoCollection(item.Collection);

					for (int i = 0; i < customerCustomerDemoCol.Items.Count; i++) 
						DIALOG.Framework.MergeHelper.Merge(customerCustomerDemoCol[i], m_Collection.DataSet);

					customerCustomerDemoCol.BaseTable = m_Collection.DataSet.Tables[customerCustomerDemoCol.BaseTable.TableName];
					customerCustomerDemoCol.DataSet = m_Collection.DataSet;
					customerCustomerDemoCol.ItemAdded += new DIALOG.Framework.ItemAddedDelegate(CollectionItemAdded);
					m_ActiveCollections.Add(customerCustomerDemoCol);
				}

				return customerCustomerDemoCol;
			}
		}

		//	Native SQL clause accessor property for the selection clause.
		public string Filter {
			get {
				// The filter belongs to the collection, so it is shared by every item in it.
				return m_Collection.Filter;
			}
			set {
				m_Collection.Filter = value;
			}
		}

		/// <summary>
		/// Method to test if the Customers Column "CustomerID" is null or database null.
		/// </summary>
		public bool CustomerIDIsNull() {
			return m_DataRow.IsNull("CustomerID");
		}

		/// <summary>
		/// Method to test if the Customers Column "CompanyName" is null or database null.
		/// </summary>
		public bool CompanyNameIsNull() {
			return m_DataRow.IsNull("CompanyName");
		}

		/// <summary>
		/// Method to test if the Customers Column "ContactName" is null or database null.
		/// </summary>
		public bool ContactNameIsNull() {
			return m_DataRow.IsNull("ContactName");
		}

		/// <summary>
		/// Method to set the Customers Column "ContactName" to database null.
		/// </summary>
		public void ContactNameSetNull() {
			m_DataRow["ContactName"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "ContactTitle" is null or database null.
		/// </summary>
		public bool ContactTitleIsNull() {
			return m_DataRow.IsNull("ContactTitle");
		}

		/// <summary>
		/// Method to set the Customers Column "ContactTitle" to database null.
		/// </summary>
		public void ContactTitleSetNull() {
			m_DataRow["ContactTitle"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "Address" is null or database null.
		/// </summary>
		public bool AddressIsNull() {
			return m_DataRow.IsNull("Address");
		}

		/// <summary>
		/// Method to set the Customers Column "Address" to database null.
		/// </summary>
		public void AddressSetNull() {
			m_DataRow["Address"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "City" is null or database null.
		/// </summary>
		public bool CityIsNull() {
			return m_DataRow.IsNull("City");
		}

		/// <summary>
		/// Method to set the Customers Column "City" to database null.
		/// </summary>
		public void CitySetNull() {
			m_DataRow["City"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "Region" is null or database null.
		/// </summary>
		public bool RegionIsNull() {
			return m_DataRow.IsNull("Region");
		}

		/// <summary>
		/// Method to set the Customers Column "Region" to database null.
		/// </summary>
		public void RegionSetNull() {
			m_DataRow["Region"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "PostalCode" is null or database null.
		/// </summary>
		public bool PostalCodeIsNull() {
			return m_DataRow.IsNull("PostalCode");
		}

		/// <summary>
		/// Method to set the Customers Column "PostalCode" to database null.
		/// </summary>
		public void PostalCodeSetNull() {
			m_DataRow["PostalCode"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "Country" is null or database null.
		/// </summary>
		public bool CountryIsNull() {
			return m_DataRow.IsNull("Country");
		}

		/// <summary>
		/// Method to set the Customers Column "Country" to database null.
		/// </summary>
		public void CountrySetNull() {
			m_DataRow["Country"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "Phone" is null or database null.
		/// </summary>
		public bool PhoneIsNull() {
			return m_DataRow.IsNull("Phone");
		}

		/// <summary>
		/// Method to set the Customers Column "Phone" to database null.
		/// </summary>
		public void PhoneSetNull() {
			m_DataRow["Phone"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to test if the Customers Column "Fax" is null or database null.
		/// </summary>
		public bool FaxIsNull() {
			return m_DataRow.IsNull("Fax");
		}

		/// <summary>
		/// Method to set the Customers Column "Fax" to database null.
		/// </summary>
		public void FaxSetNull() {
			m_DataRow["Fax"] = System.DBNull.Value;
		}

		/// <summary>
		/// Method to Save the current item.
		/// </summary>
		/// <param name="cascade">Flag defining if decendents are processed as well.</param>
		public void Save(bool cascade) {
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Method to Delete the current item.
		/// </summary>
		/// <param name="cascade">Flag defining if decendents are processed as well.</param>
		public void Delete(bool cascade) {
			// DataRow.Delete takes a row that was never saved straight out of the table; otherwise
			// the row is marked Deleted and Save sends it. Afterwards the item has no row, so
			// IsValid is false and every column accessor throws.
			this.DataRow.Delete();
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}

		public void Select() {
			// Throws unless the lookup, built from this item's whole collection, yields exactly
			// one row. Nothing is changed when it throws.
			CustomersItem cloneCustomersItem = new CustomersItem(this);
			if (!cloneCustomersItem.IsValid)
				throw new System.Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			// The cached child collections and parents refer to the old row, so they are dropped
			// before the row is swapped.
			this.ActiveParents.Clear();
			this.ActiveCollections.Clear();
			// The old row leaves the table without being marked Deleted, and the merged row takes
			// its place in this item.
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = DIALOG.Framework.MergeHelper.Merge(cloneCustomersItem, m_Collection.DataSet);
		}

		internal CustomersCollection Collection {
			get {return m_Collection;}
		}

		internal System.Data.DataRow DataRow {
			get {return m_DataRow;}
			set {m_DataRow = value;}
		}

		internal System.Collections.ArrayList ActiveCollections {
			get {return m_ActiveCollections;}
		}

		internal System.Collections.ArrayList ActiveParents {
			get {return m_ActiveParents;}
		}

		/// <summary>
		/// Method to retrieve the index of the item within the collection.
		/// </summary>
		internal int Index {
			get {
				// Returns -1 when the item is not in its collection's list.
				return m_Collection.IndexOf(this);
			}
		}

		internal System.Data.DataSet GetDataSet()
		{
			//	Create the data set
			System.Data.DataSet dataSet = m_Collection.DataSet.Clone();
			// ImportRow keeps the row state and original values, so the copy still carries its
			// pending insert, update or delete.
			dataSet.Tables["Customers"].ImportRow(DataRow);

			//	Now add all the child records
			System.Data.DataRow[] rows;
			// Only child rows present in the shared DataSet are included, such as those loaded
			// through the collection accessors. The names must match the relations added in
			// CustomersCollection.Init.
			rows = DataRow.GetChildRows("CustomersCustomerIDOrdersCustomerID");
			for( int child_counter = 0; child_counter < rows.Length; child_counter++ )
				dataSet.Tables["Orders"].ImportRow( rows[child_counter] );

			rows = DataRow.GetChildRows("CustomersCustomerIDCustomerCustomerDemoCustomerID");
			for( int child_counter = 0; child_counter < rows.Length; child_counter++ )
				dataSet.Tables["CustomerCustomerDemo"].ImportRow( rows[child_counter] );

			return dataSet;
		}

		private void Init() {
			m_ActiveCollections = new System.Collections.ArrayList();
			m_ActiveParents = new System.Collections.ArrayList();
			// Registers directly in the inner list, skipping CustomersCollection.Add. A later Add
			// of this item finds it and only returns its index.
			m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(DIALOG.Framework.IDataItem item) {
			// Each parent is recorded once, even if the same child is reported again.
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		/***************************************
			Interface implementations
		***************************************/
		DIALOG.Framework.IDataCollection DIALOG.Framework.IDataItem.Collection { 
			get {
				return this.Collection;
			}
		}

		System.Data.DataRow DIALOG.Framework.IDataItem.DataRow { 
			get {
				return this.DataRow;
			}
			set {
				this.DataRow = value;
			}
		}

		System.Collections.ArrayList DIALOG.Framework.IDataItem.ActiveCollections { 
			get {
				return this.ActiveCollections;
			}
		}

		System.Collections.ArrayList DIALOG.Framework.IDataItem.ActiveParents { 
			get {
				return this.ActiveParents;
			}
		}
	}
}
